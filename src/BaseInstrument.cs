/*
 * Awake caches the collider, the start rotation and the instrument's local place on its tray, then
 * calls the subclass's Initialization. Both the UsingStateOfInstument setter and ShowInstrument
 * run UpdateEnableState, which switches the instrument only while it is shown and only on a
 * change. Enabling resets TreatmentState to AtStart and hides the cover; disabling sets Disabled
 * and shows the cover. Mouse down on an enabled, resting instrument starts Treating, dragging
 * moves it under the cursor, and release tweens it back. Subclasses react through the virtual On*
 * hooks.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// An instrument on its tray. The tray slides in at an alignment anchor when the instrument is
/// shown; while shown, the instrument is enabled exactly when its state is AvaliableToWork. A
/// draggable instrument follows the mouse while treating and slides back to the tray on release.
/// </summary>
public abstract class BaseInstrument : MonoBehaviour
{
    [SerializeField] protected GameObject _instrumentTray;
    [SerializeField] protected GameObject _disabledCover;
    [SerializeField] private InstrumentType _instrumentType;

    /// <summary>
    /// When false, mouse down leaves TreatmentState as it is and dragging does nothing, though
    /// OnDragBegin and OnDragEnd still run.
    /// </summary>
    protected bool _isInstrumentDragable = true;
    protected MouthStatistic _currentMouthStatistic;
    /// <summary>
    /// Set at once on show and hide, while the InstumentIsShown property changes only when the
    /// slide finishes.
    /// </summary>
    protected bool _instumentIsShown;
    protected AlignmentAnchor _currentAlignmentAnchor;
    /// <summary>
    /// Added to the mouse's y while dragging; 0 unless a subclass sets it.
    /// </summary>
    protected float _touchOffset;
    protected Collider2D _collider;
    protected Quaternion _startRotation;
    /// <summary>
    /// True during the 0.5 second return tween; mouse down, drag and release ignore the instrument
    /// meanwhile.
    /// </summary>
    protected bool _onRoadToTray;

    private Vector3 _trayPosition;
    private InstrumentState _usingState;

    public Action<InstrumentType> OnHelperCall;
    public Action<MouthStatisticType> OnTreatmentEnd;

    public TreatmentState TreatmentState { get; set; }
    public bool Enabled { get; protected set; }
    public bool InstumentIsShown { get; protected set; }
    public InstrumentType TypeOfInstrument => _instrumentType;

    public InstrumentState UsingStateOfInstument
    {
        get { return _usingState; }
        // Every assignment re-evaluates whether the instrument is enabled.
        protected set
        {
            _usingState = value;
            UpdateEnableState();
        }
    }

    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
        _startRotation = transform.rotation;
        // The place ReturnInstrumentToTray moves back to.
        _trayPosition = transform.localPosition;
        Initialization();
    }

    /// <summary>
    /// Hands over the mouth the instrument works on. The lists are shared, so later edits show.
    /// </summary>
    public void SetMouthStatistic(MouthStatistic mouthStatistic)
    {
        _currentMouthStatistic = mouthStatistic;
    }

    public abstract bool IsInstrumentNecessary(MouthStatistic statisticsToCheck, InstrumentsGroupType instrumetnGroupType);

    protected virtual void Initialization() { }
    protected virtual void OnActivate() { }
    protected virtual void OnDeactivate() { }
    protected virtual void OnDragBegin() { }
    protected virtual void OnDragEnd() { }
    protected virtual void OnShowStart() { }

    public void ShowInstrument(AlignmentAnchor alignmentAnchor)
    {
        _currentAlignmentAnchor = alignmentAnchor;
        // The anchor stays marked employed until HideInstrument.
        _currentAlignmentAnchor.IsEmployed = true;
        _instumentIsShown = true;
        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            // Re-reads the marks, which may have moved since Awake.
            _currentAlignmentAnchor.UpdateAnchor();
        }

        _instrumentTray.SetActive(true);
        // The tray jumps to the off-screen start, then slides in over one second; the instrument
        // can be enabled before the slide ends.
        _instrumentTray.transform.position = _currentAlignmentAnchor.StartPos;
        OnShowStart();
        // A state set while hidden takes effect here.
        UpdateEnableState();
        _instrumentTray.transform.DOMove(_currentAlignmentAnchor.EndPos, 1).SetEase(Ease.InOutBack)
            .OnComplete(() => InstumentIsShown = true);
    }

    public virtual void HideInstrument()
    {
        _instumentIsShown = false;
        _currentAlignmentAnchor.IsEmployed = false;
        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            _currentAlignmentAnchor.UpdateAnchor();
        }

        // Snaps to the end mark before sliding back to the start.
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

    private void UpdateEnableState()
    {
        var enable = _usingState == InstrumentState.AvaliableToWork;
        // E.g. state set to AvaliableToWork while hidden changes nothing; the next ShowInstrument
        // then enables it.
        if (_instumentIsShown && enable != Enabled)
        {
            SetInsrumentEnableState(enable);
        }
    }

    protected virtual void SetInsrumentEnableState(bool enableState)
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
            // An instrument still in hand goes back to its tray.
            if (TreatmentState == TreatmentState.Treating) ReturnInstrumentToTray();
            Enabled = false;
            TreatmentState = TreatmentState.Disabled;
            _collider.enabled = false;
            if (_disabledCover != null) _disabledCover.SetActive(true);
            OnDeactivate();
        }
    }

    public void ReturnInstrumentToTray(Action onReturn = null)
    {
        _onRoadToTray = true;
        // Moves back in local space to the cached tray position; rotation and AtStart are restored
        // only when the tween ends, then onReturn runs.
        transform.DOLocalMove(_trayPosition, 0.5f).OnComplete(() =>
        {
            transform.rotation = _startRotation;
            TreatmentState = TreatmentState.AtStart;
            _onRoadToTray = false;
            onReturn?.Invoke();
        });
    }

    private void OnMouseDown()
    {
        if (!Enabled || _onRoadToTray) return;

        OnDragBegin();
        // Only a resting instrument moves to Treating.
        if (TreatmentState == TreatmentState.AtStart && _isInstrumentDragable)
        {
            TreatmentState = TreatmentState.Treating;
        }
    }

    private void OnMouseDrag()
    {
        if (!_isInstrumentDragable || TreatmentState != TreatmentState.Treating || _onRoadToTray) return;

        // Keeps the instrument's own z, so only x and y follow the cursor.
        var mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(mouse.x, mouse.y + _touchOffset, transform.position.z);
    }

    private void OnMouseUp()
    {
        if (!Enabled) return;

        OnDragEnd();
        // Skipped when a return is already under way, so the tween is not started twice.
        if (TreatmentState == TreatmentState.Treating && !_onRoadToTray)
        {
            ReturnInstrumentToTray();
        }
    }
}
