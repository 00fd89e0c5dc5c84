/*
 * Holds the seal material as a fixed, non-draggable instrument: the probe takes material from it,
 * and each take shrinks it by an eighth. When the probe is grabbed without material, its
 * OnMaterialHelperCall event runs ShowMaterialHelper here, which pulses an indicator sprite three
 * times. Deciding when the instrument is needed and sliding its tray away follow the same pattern
 * as SealProbe.
 */
using DG.Tweening;
using UnityEngine;

public class SealMaterial : BaseInstrument
{
    [SerializeField] private SpriteRenderer _helperIndicator;
    [SerializeField] private SealProbe _sealProbe;

    private Tween _indicatorTween;
    private Vector3 _startIndicatorScale;
    protected override void Initialization()
    {
        // The material stays in place; the probe is brought to it instead.
        _isInstrumentDragable = false;
        if (_sealProbe != null)
        {
            // Without a probe assigned, the material never shows its helper pulse.
            _sealProbe.OnMaterialHelperCall += ShowMaterialHelper;
        }
        gameObject.layer = 3;
        // Rest scale of the indicator, which StopMeterialHelper and a finished pulse restore.
        _startIndicatorScale = _helperIndicator.transform.localScale;
    }

    public void DecreaseSize()
    {
        StopMeterialHelper();
        // Removes an eighth of the current scale each time, so a scale of 1 becomes 0.875 and then
        // 0.765625.
        transform.localScale -= transform.localScale/8;
        // The indicator takes the shrunk scale, and the next ShowMaterialHelper captures it as its
        // rest scale.
        _helperIndicator.transform.localScale = transform.localScale;
    }

    public void ShowMaterialHelper()
    {
        // A pulse still running is completed first, so it restores its rest scale before that is
        // captured here as what this pulse restores afterwards. Three 0.5 s loops of growing to
        // 1.1x, then the indicator hides.
        _helperIndicator.transform.DOKill(true);
        _startIndicatorScale = _helperIndicator.transform.localScale;
        _helperIndicator.enabled = true;
        _helperIndicator.transform.DOScale(_helperIndicator.transform.localScale * 1.1f, 0.5f).SetLoops(3)
            .OnComplete(() =>
            {
                _helperIndicator.enabled = false;
                _helperIndicator.transform.localScale = _startIndicatorScale;
            });
    }

    public void StopMeterialHelper()
    {
        // Without completing the tween, the pulse stops mid-way, so the rest scale is put back by
        // hand below.
        _helperIndicator.transform.DOKill();
        _helperIndicator.enabled = false;
        _helperIndicator.transform.localScale = _startIndicatorScale;
    }

    #region [[ OVVERRIDE MAGIC ]]

    public override bool IsInstrumentNecessary(MouthStatistic statisticsToCheck,
        InstrumentsGroupType instrumetnGroupType)
    {
        // Teeth that need a seal make it available. Otherwise, caries or light-needing teeth mean
        // it is waiting for earlier treatment. Otherwise, a state that was ever set turns into
        // TreatmentEnd, and the default state is left as it is.
        if (_currentMouthStatistic.SealNecessityTeeth.Count > 0)
        {
            UsingStateOfInstument = InstrumentState.AvaliableToWork;
        }
        else if (_currentMouthStatistic.CariesTeeth.Count > 0 || _currentMouthStatistic.LightNecessityTeeth.Count > 0)
        {
            UsingStateOfInstument = InstrumentState.WaitingPreviousTreatment;
        }
        else if (UsingStateOfInstument != default(InstrumentState))
        {
            UsingStateOfInstument = InstrumentState.TreatmentEnd;
        }

        // True while sealing is either current or still ahead.
        return UsingStateOfInstument == InstrumentState.AvaliableToWork ||
               UsingStateOfInstument == InstrumentState.WaitingPreviousTreatment;
    }

    public override void HideInstrument()
    {
       
        _instumentIsShown = false;
        // Frees the anchor for another instrument right away, before the slide-out finishes.
        _currentAlignmentAnchor.IsEmployed = false;
        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            _currentAlignmentAnchor.UpdateAnchor();
        }

        // Snaps the tray to the anchor's end point, then slides it back to its start over one
        // second.
        _instrumentTray.transform.position = _currentAlignmentAnchor.EndPos;
        _instrumentTray.transform.DOMove(_currentAlignmentAnchor.StartPos, 1).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                // The property is set only after the tween, while the field above changes at once.
                InstumentIsShown = false;

                if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
                {
                    // Only zoomed horizontal anchors deactivate the tray afterwards.
                    _instrumentTray.SetActive(false);
                }
            });
    }

    #endregion
}
