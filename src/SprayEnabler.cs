/*
 * Runs a two-spray instrument that clears smell clouds once the other mouth problems are gone. A
 * drag slides the napkin aside and then activates both sprays. Disabling the instrument calls
 * BlockSpray on each spray and waits until every spray reports IsOnTray. It then slides the napkin
 * back and marks the instrument disabled. The _spraysShowed flag joins the two halves: the
 * coroutine started by HideInstrument holds the tray in place until the napkin has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;

public class SprayEnabler : BaseInstrument
{
    public static SprayEnabler Instance;
    public Transform AdditiveNapkin;
    public Transform AdditiveSpray;
    public SpriteRenderer DisabledCover;

    [SerializeField] private Spray _spray1;
    [SerializeField] private Spray _spray2;

    public Action OnSmellBegin;

    private bool _spraysShowed;
    /// <summary>
    /// Filled in Initialization with the two serialized sprays; the tray check and the block loop
    /// walk this list, while show, activate and deactivate calls use _spray1 and _spray2 directly.
    /// </summary>
    private List<Spray> _avaliableSprays;

	/// <summary>
	/// Napkin local x recorded in ShowSprays, so HideSpraysOnTray can slide it back to the same
	/// spot.
	/// </summary>
	private float _aditiveNapkinStartPosX;

    protected override void Initialization()
    {
        // Each spray receives this enabler through InitSpray.
        _avaliableSprays = new List<Spray>() { _spray1, _spray2 };
        foreach (var spray in _avaliableSprays)
        {
            spray.InitSpray(this);
        }

        _isInstrumentDragable = false;
    }

    protected override void OnActivate()
    {
        StartSmallInMouth();
        TutorialSpeech();
    }

    protected override void OnDragBegin()
    {
        ShowSprays();
    }

    public override bool IsInstrumentNecessary(MouthStatistic statisticsToCheck, InstrumentsGroupType instrumetnGroupType)
    {
        // Decides from _currentMouthStatistic. With clouds present, the spray is available only
        // when no living bacteria, saliva, water need, garbage, scurf or yellow teeth remain;
        // otherwise it waits.
        if (_currentMouthStatistic.SmellsClouds.Count > 0)
        {
            if (_currentMouthStatistic.LivingBacteriums.Count == 0 && !_currentMouthStatistic.IsSalviaInMouth && 
                !_currentMouthStatistic.IsNeedWater && _currentMouthStatistic.GarbageTeeth.Count == 0 &&
                _currentMouthStatistic.ScurfTeeth.Count == 0 && _currentMouthStatistic.YellowTeeth.Count == 0)
            {
                UsingStateOfInstument = InstrumentState.AvaliableToWork;
            }
            else
            {
                UsingStateOfInstument = InstrumentState.WaitingPreviousTreatment;
            }
        }
        else if (UsingStateOfInstument == InstrumentState.AvaliableToWork || UsingStateOfInstument == InstrumentState.TreatmentEnd)
        {
            UsingStateOfInstument = InstrumentState.TreatmentEnd;
        }
        else
        {
            UsingStateOfInstument = InstrumentState.NotAvaliableToWork;

        }

        // Returns true for the waiting state as well as the available one.
        return (UsingStateOfInstument == InstrumentState.AvaliableToWork
                || UsingStateOfInstument == InstrumentState.WaitingPreviousTreatment);
    }

    public void ShowSprays()
    {
        _spraysShowed = true;

        // The collider stays off while the sprays are out; only SetInsrumentEnableState(true)
        // turns it back on.
        _collider.enabled = false;

        _aditiveNapkinStartPosX = AdditiveNapkin.transform.localPosition.x;

		// Napkin slides to local x 2.075 for a left-side anchor and -2.075 otherwise, over 0.5 s;
		// both sprays are activated only when the slide finishes.
		var pos = (_currentAlignmentAnchor.AlingmentSide == AlignmentSide.Left) ? 2.075f : -2.075f;
		AdditiveNapkin.DOLocalMoveX(pos, 0.5f).OnComplete(() =>
		{
			_spray1.Activate();
			_spray2.Activate();
		});
    }

    protected override void OnShowStart()
    {
        // For any side other than Left, both sprays are mirrored by negating their x scale,
        // matching the mirrored napkin position in ShowSprays.
        if (_currentAlignmentAnchor.AlingmentSide != AlignmentSide.Left)
        {
            var scale = _spray1.transform.localScale;
            scale.x *= -1;
            _spray1.transform.localScale = scale;

            scale = _spray2.transform.localScale;
            scale.x *= -1;
            _spray2.transform.localScale = scale;
        }
    }

    private void TutorialSpeech()
    {
        AudioController.Release(StreamGroup.VOICE);
        AudioController.PlayVoice("r-34");
    }

    public void StartSmallInMouth()
    {
        if (OnSmellBegin != null)
            OnSmellBegin();
    }

    /// <summary>
    /// Enabling resets to AtStart, restores the collider, hides the cover and reruns activation
    /// (smell event and voice). Disabling does not switch off at once; it starts the staged return
    /// in HideSpraysOnTray.
    /// </summary>
    protected override void SetInsrumentEnableState(bool enableState)
    {
        if (enableState)
        {
            Enabled = true;
            TreatmentState = TreatmentState.AtStart;
            _collider.enabled = true;
            if (_disabledCover != null) _disabledCover.SetActive(false);
            OnActivate();
        }
        else
        {
            StartCoroutine(HideSpraysOnTray());
        }
    }

    public override void HideInstrument()
    {
        _instumentIsShown = false;
        _currentAlignmentAnchor.IsEmployed = false;

        // ZoomedHorizontal anchors are refreshed before their EndPos is read.
        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            _currentAlignmentAnchor.UpdateAnchor();
        }

        _instrumentTray.transform.position = _currentAlignmentAnchor.EndPos;

        StartCoroutine(HideInstrumentTray());
    }
 
    private IEnumerator HideInstrumentTray()
    {
        // Checked once per frame until the napkin tween in HideSpraysOnTray clears the flag; if
        // the sprays were never shown, the flag is already false and the tray leaves at once.
        while (_spraysShowed)
        {
            yield return null;
        }

        // Moves the tray over 1 s with InOutBack easing; ZoomedHorizontal trays are also
        // deactivated at the end.
        _instrumentTray.transform.DOMove(_currentAlignmentAnchor.StartPos, 1).SetEase(Ease.InOutBack)
            .OnComplete(() =>
        {
            InstumentIsShown = false;

            if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
            {
                _instrumentTray.SetActive(false);
            }
        });
    }
    
    private IEnumerator HideSpraysOnTray()
    {
        // BlockSpray is called on every spray first, then the loop checks each frame until every
        // spray reports IsOnTray.
        ReturnSpraysToTray();

        while (!IsAllSpraysInTray())
        {
            yield return null;
        }

        // Short pause after the last spray arrives, before both sprays are deactivated.
        yield return new WaitForSeconds(0.1f);

        _spray1.Deactivate();
        _spray2.Deactivate();

        // Napkin returns to the x stored in ShowSprays. Only when that tween completes is
        // _spraysShowed cleared, releasing HideInstrumentTray; the instrument is then disabled,
        // AdditiveSpray hidden and the cover shown.
        AdditiveNapkin.DOLocalMoveX(_aditiveNapkinStartPosX, 0.5f).OnComplete( () =>
        {
            _spraysShowed = false;

            Enabled = false;
            _collider.enabled = false;

            AdditiveSpray.gameObject.SetActive(false);

            if(_disabledCover != null) _disabledCover.SetActive(true);
        });
    }

    private bool IsAllSpraysInTray()
    {
        // True only when every spray in the list reports IsOnTray.
        return _avaliableSprays.TrueForAll((spray) => { return spray.IsOnTray; });
    }

    private void ReturnSpraysToTray()
    {
        for (var i = 0; i < _avaliableSprays.Count; i++)
        {
            _avaliableSprays[i].BlockSpray();
        }
    }
}
