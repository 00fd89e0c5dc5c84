/*
 * Drives the draggable probe that carries seal material from SealMaterial to teeth through its
 * SealProbeHead. Activation plays a voice hint and pulses a helper sprite along X. Starting a drag
 * calls ShowHelper, which sends OnHelperCall with the instrument type when the head is loaded.
 * Otherwise it plays a hint and sends OnMaterialHelperCall, which SealMaterial turns into its own
 * pulse. The necessity and hide logic match SealMaterial.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class SealProbe : BaseInstrument
{
    [SerializeField] private SealProbeHead _sealHead;
    /// <summary>
    /// Raised when the probe is grabbed without material; SealMaterial subscribes to it.
    /// </summary>
    public System.Action OnMaterialHelperCall;
    [SerializeField] private SpriteRenderer _instrumentHelper;

    private Vector3 _startIndicatorScale;
    /// <summary>
    /// Factor by which the helper stretches along X in each pulse.
    /// </summary>
    private float _targetInstrumentScale = 1.5f;

    protected override void Initialization()
    {
        _touchOffset = -0.7f;
        // Rest scale of the helper, captured before any pulse can change it.
        _startIndicatorScale = _instrumentHelper.transform.localScale;
        // Gives the head its back-reference; the head must be initialised before any trigger
        // contact.
        _sealHead.InitSealProbeHead(this);
    }

    protected override void OnActivate()
    {
        TutorialSpeech();
        ShowInstrumentHelper();
    }

    protected override void OnDragBegin()
    {
        ShowHelper();
    }

    private void TutorialSpeech()
    {
        // Plays "r-41" only while "r-38" is silent, so the two lines never overlap.
        if (!AudioController.IsSoundPlaying("r-38"))
        {
            AudioController.PlayVoice("r-41", 1, false);
        }
    }

    public void ShowHelper()
    {
        // A loaded probe asks for the general instrument helper, and an empty probe points the
        // player to the material.
        if (_sealHead.HaveMaterial)
        {
            OnHelperCall?.Invoke(TypeOfInstrument);
        }
        else
        {
            if (!AudioController.IsSoundPlaying("r-41"))
            {
                AudioController.PlayVoice("r-43", 1, false);
            }

            OnMaterialHelperCall?.Invoke();
        }

        // The activation pulse stops in both branches once the probe is grabbed.
        StopInstrumentHelper();
    }

    public void ShowInstrumentHelper()
    {
        // Resetting first means each pulse starts from the rest scale instead of compounding. An X
        // of 1 goes to 1.5 in five 0.5 s loops, 2.5 s in all.
        StopInstrumentHelper();
        _instrumentHelper.enabled = true;
        _instrumentHelper.transform.DOScaleX(_instrumentHelper.transform.localScale.x * _targetInstrumentScale, 0.5f)
            .SetLoops(5).OnComplete(() =>
            {
                _instrumentHelper.enabled = false;
                _instrumentHelper.transform.localScale = _startIndicatorScale;
            });
    }

    void StopInstrumentHelper()
    {
        // Killing without completing leaves the scale partly stretched, so it is restored below.
        _instrumentHelper.transform.DOKill();
        _instrumentHelper.enabled = false;
        _instrumentHelper.transform.localScale = _startIndicatorScale;
    }

    #region [[ OVVERRIDE MAGIC ]]

    public override bool IsInstrumentNecessary(MouthStatistic statisticsToCheck,
        InstrumentsGroupType instrumetnGroupType)
    {
        // The state rule matches SealMaterial: seal-needing teeth come first, then earlier
        // treatments, then the end of treatment.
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

        return UsingStateOfInstument == InstrumentState.AvaliableToWork ||
               UsingStateOfInstument == InstrumentState.WaitingPreviousTreatment;
    }

    public override void HideInstrument()
    {
       
        _instumentIsShown = false;
        _currentAlignmentAnchor.IsEmployed = false;
        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            _currentAlignmentAnchor.UpdateAnchor();
        }

        // The tray jumps to the end point and slides back to the start over one second with an
        // InOutBack ease.
        _instrumentTray.transform.position = _currentAlignmentAnchor.EndPos;
        _instrumentTray.transform.DOMove(_currentAlignmentAnchor.StartPos, 1).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            InstumentIsShown = false;
            if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
            {
                _instrumentTray.SetActive(false);
            }
        });
    }

    #endregion
}
