/*
 * Plays a character's face and mouth Spine animations in step: it sets a face skin and screen
 * position per character, and runs short emotion clips that fall back to a looping idle. Fear and
 * Pain share one coroutine slot, so a new emotion cancels the return of an earlier one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Pairs a character with the position its face container is moved to, as set in the inspector.
/// </summary>
[System.Serializable]
public class FacePosition
{
    [SerializeField] private CharNames _charName;
    [SerializeField] private Vector2 _position;

    public CharNames CharName => _charName;

    public Vector2 Position => _position;
}

public class SpineController : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation _faceAnimation;
    [SerializeField] private SkeletonAnimation _mouthAnimation;
    [SerializeField] private List<FacePosition> _facePositions;
    [SerializeField] private Transform _faceContainer;

    private Coroutine _emotionCoroutine;

    private string _pain = "pain";
    private string _fear = "fear";
    /// <summary>
    /// These animation names are given to both skeletons, so each must exist in both.
    /// </summary>
    private string _idel = "idel";

    public void SetFaceSkin(CharNames chracterSkinToSet)
    {
        // Each listed character gets its own skin name, and any other character gets "3".
        string skin = string.Empty;
        switch (chracterSkinToSet)
        {
            case CharNames.Drug:
                skin = "2";
                break;
            case CharNames.BabyBoy:
                skin = "5";
                break;
            case CharNames.Papa:
                skin = "1";
                break;
            case CharNames.Mama:
                skin = "6";
                break;
            case CharNames.Liza:
                skin = "4";
                break;
            default:
                skin = "3";
                break;
        }

        _faceAnimation.Skeleton.SetSkin(skin);

        // First throws if no entry matches, so every character passed here needs an entry in
        // _facePositions.
        FacePosition customPosition = _facePositions.First(pos => pos.CharName == chracterSkinToSet);
        // Only x and y come from the entry, and the container keeps its depth.
        _faceContainer.transform.position = new Vector3(customPosition.Position.x, customPosition.Position.y,
            _faceContainer.transform.position.z);
    }

    /// <summary>
    /// Sets both skeletons identically so face and mouth stay in sync, then after timer seconds
    /// switches both to the next animation.
    /// </summary>
    IEnumerator AnimationProcces(float timer, string nextAnim, string currentAnim, float timeScale, float nextTimeScale,
        bool loop, bool nextLoop)
    {
        _faceAnimation.timeScale = timeScale;
        _mouthAnimation.timeScale = timeScale;

        _faceAnimation.loop = loop;
        _mouthAnimation.loop = loop;

        _faceAnimation.AnimationName = currentAnim;
        _mouthAnimation.AnimationName = currentAnim;

        yield return new WaitForSeconds(timer);

        _faceAnimation.timeScale = nextTimeScale;
        _mouthAnimation.timeScale = nextTimeScale;

        _faceAnimation.loop = nextLoop;
        _mouthAnimation.loop = nextLoop;

        _faceAnimation.AnimationName = nextAnim;
        _mouthAnimation.AnimationName = nextAnim;
    }

    public void Fear()
    {
        // Stops the earlier clip so its delayed switch to idle cannot cut into the new emotion.
        if (_emotionCoroutine != null)
        {
            StopCoroutine(_emotionCoroutine);
        }

        // Fear plays once at half speed for 0.66 s, then idle loops at normal speed.
        _emotionCoroutine = StartCoroutine(AnimationProcces(0.66f, _idel, _fear, 0.5f, 1, false, true));
    }

    public void Pain()
    {
        if (_emotionCoroutine != null)
        {
            StopCoroutine(_emotionCoroutine);
        }

        // Same as Fear, but pain holds for 1 s before idle.
        _emotionCoroutine = StartCoroutine(AnimationProcces(1f, _idel, _pain, 0.5f, 1, false, true));
    }
}
