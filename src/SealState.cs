/*
 * Attaches a seal to a Tooth, then fades in a sealed sprite and reports it back to that tooth.
 * Activate must run before ActivateSeal, because it caches the renderer that ActivateSeal fades.
 */
using DG.Tweening;
using UnityEngine;

public class SealState : MonoBehaviour
{
	[field: SerializeField]
	public Tooth AttachedTooth { get; private set; }

	[field: SerializeField]
	public bool CanLight { get; set; }

	[field: SerializeField]
	public bool HasSeaed { get; private set; }

	[field: SerializeField]
	public SpriteRenderer SpRenderer { get; private set; }

	[field: SerializeField]
	public Color LightedColor { get; private set; }

	public void Activate(Tooth attachedTooth)
	{
		AttachedTooth = attachedTooth;
		gameObject.SetActive(true);
		SpRenderer = GetComponent<SpriteRenderer>();
		LightedColor = new Color(1f, 1f, 1f, 0f);
	}

	public void ActivateSeal(Sprite SealedSprite)
	{
		SpriteRenderer sealRenderer = GetComponent<SpriteRenderer>();
		sealRenderer.enabled = true;
		sealRenderer.sprite = SealedSprite;
		// Alpha starts at zero so the fade below runs from invisible to fully opaque.
		sealRenderer.color = new Color(1f, 1f, 1f, 0f);
		HasSeaed = true;
		CanLight = true;
		// The tooth only receives AddSeal once this half-second fade finishes.
		SpRenderer.DOFade(1f, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate
		{
			OnSealShown();
		});
	}

	private void OnSealShown()
	{
		AttachedTooth.AddSeal();
	}
}
