/*
 * Drives an anesthesia syringe, either local for bad gum teeth or global for anesthesia points, as
 * set by _anesthesiaType. SyringeHead moves it onto a target and calls AllowInjection. The next
 * drag begin runs Injection, which pushes the piston over _injectionDuration and ends in
 * OnInjectionEnd. That method restores the piston, rotation and collider, then cures the gum or
 * reports the global target. It then calls ReturnInstrumentToTray with a callback that raises
 * OnTreatmentEnd for the matching statistic. _canTreat is cleared while the piston moves, so
 * another drag begin during the push does not start a second injection.
 */
using System;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class Syringe : BaseInstrument
{
    public delegate void OnSyringeStart();
    public event OnSyringeStart onSyringeStart;
    public delegate void OnSyringeEnd();
    public event OnSyringeEnd onSyringeEnd;
    public delegate void OnInjectStart();
    public event OnInjectStart onInjectStart;
    public delegate void OnInjectEnd();
    public event OnInjectEnd onInjectEnd;
    /// <summary>
    /// Raised with the head's Target after a global injection, before the tray return.
    /// </summary>
    public Action<GameObject> OnGloalAnesthesiaInjected;

    [SerializeField] private AnesthesiaType _anesthesiaType;
    [SerializeField] private SyringeHead _head;
    [Header("Piston")]
    [SerializeField] private Transform _piston;
    [SerializeField] private Vector3 _endPistonPosition;
    /// <summary>
    /// Recorded when each injection starts and written back in OnInjectionEnd, so every push begins
    /// from the same place.
    /// </summary>
    private Vector3 _startPistonPosition;

    private float dragDistance; //Distance needed for a swipe to register
    public bool IsInUpPlayZone;

    public float dragMultiplier = 0.05f;
    public bool DetectDirections = true;
    private float dragDirectionDistance;
    private Vector3 firstTouchPosition;
    private Vector3 lastTouchPosition;
    /// <summary>
    /// Last detected vertical swipe; CheckRotation rotates only when the new direction differs, and
    /// ResetTouchPosition sets it back to None.
    /// </summary>
    private Direction direction = Direction.None;

    public Vector3 RotationUP;
    public Vector3 RotationDOWN;

    private float _injectionDuration;
    /// <summary>
    /// Starts true, is cleared when an injection starts, and is set again by AllowInjection or
    /// OnInjectionEnd.
    /// </summary>
    private bool _canTreat = true;

    public AnesthesiaType AnesthesiaType { get { return _anesthesiaType; } }

    private string _instrumentSpeech;

    protected override void Initialization()
    {
        _touchOffset = -0.7f;
        _instrumentSpeech = "r-25";
        _injectionDuration = 1;
        _head.InitSyringeHead(this);

        // Swipe threshold in pixels, scaled to the screen: with the default multiplier of 0.05, a
        // 1080-pixel-high screen needs 54 pixels. It is read once here, so later changes to
        // dragMultiplier do not alter it.
        dragDistance = Screen.height * dragMultiplier;
    }

    protected override void OnActivate()
    {
        SetTachableLayer();
        TutorialSpeech();
    }

    protected override void OnDeactivate()
    {
        SetUntachableLayer();
    }

    protected override void OnDragBegin()
    {
        // The start event, helper request and injection attempt all run on drag begin; Injection
        // returns at once unless the syringe is already on a target.
        if(onSyringeStart != null) onSyringeStart();
        ShowHelper();
        Injection();
    }

    protected override void OnDragEnd()
    {
        if (onSyringeEnd != null) onSyringeEnd();
        ResetTouchPosition();
    }

    private void TutorialSpeech()
    {
        // Global syringes play their own voice line and local ones play the line set in
        // Initialization; the voice group is released before each.
        if (_anesthesiaType == AnesthesiaType.Global)
        {
            AudioController.Release(StreamGroup.VOICE);
            AudioController.PlayVoice("r-36");
        }
        else
        {
            AudioController.Release(StreamGroup.VOICE);
            AudioController.PlayVoice(_instrumentSpeech);
        }
    }

    public void SetStartRotation()
    {
        transform.rotation = _startRotation;
    }

    private void ChangeChildrensSpriteSettings(int valueToChange, string layerName = "")
    {
        var sprites = GetComponentsInChildren<SpriteRenderer>();

        for (var i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingOrder += valueToChange;
            if (layerName != string.Empty)
                sprites[i].sortingLayerName += layerName;
        }
    }

    public void ShowHelper()
    {
        // The helper type follows the anesthesia kind.
        if (OnHelperCall != null) OnHelperCall(_anesthesiaType == AnesthesiaType.Global ? InstrumentType.SyringeGlobal : InstrumentType.SyringeLocal);
    }

    public void SetUntachableLayer()
    {
        gameObject.layer = 0; // base instrument layer
    }

    public void SetTachableLayer()
    {
        gameObject.layer = 10; // tachable layer
    }

    private void CheckRotation()
    {
        // No rotation while disabled or while travelling back to the tray.
        if (TreatmentState == TreatmentState.Disabled || _onRoadToTray)
            return;

        if (TreatmentState != TreatmentState.OnMouth)
        {
            lastTouchPosition = Input.mousePosition;

            //Mainly checking if we are hitting top, bottom, left or right  
            if (DetectDirections && TreatmentState != TreatmentState.Treating && TreatmentState != TreatmentState.OnMouth)
            {
                // A swipe counts only when vertical travel since the stored origin exceeds
                // dragDistance. For example, with a threshold of 54, moving from y 100 to y 160
                // gives 60 and counts as an up swipe.
                if (Mathf.Abs(lastTouchPosition.y - firstTouchPosition.y) > dragDistance)
                {//If the Y is above the dragDistance we can confirm it is a swipe         
                    if (lastTouchPosition.y - firstTouchPosition.y > 0)//up swipe
                    {
                        // Rotation is applied only on a change of direction, so repeated up swipes
                        // leave it as it is.
                        if (direction != Direction.Up)
                        {
                            direction = Direction.Up;
                            transform.localRotation = Quaternion.Euler(RotationUP.x, RotationUP.y, RotationUP.z);
                            IsInUpPlayZone = true;
                        }
                    }
                    else//Down swipe
                    {
                        if (direction != Direction.Down)
                        {
                            direction = Direction.Down;
                            transform.localRotation = Quaternion.Euler(RotationDOWN.x, RotationDOWN.y, RotationDOWN.z);
                            IsInUpPlayZone = false;
                        }
                    }

                    // The origin moves to the current pointer, so the next swipe is measured from
                    // here.
                    firstTouchPosition = Input.mousePosition;
                    lastTouchPosition = Input.mousePosition;
                }
                else if (Mathf.Abs(firstTouchPosition.x - lastTouchPosition.x) > dragDistance)
                {//the swipe is horizontal so all other direction is discarded
                    // A horizontal move past the threshold does not rotate the syringe; it only
                    // restarts the measurement.
                    firstTouchPosition = Input.mousePosition;
                    lastTouchPosition = Input.mousePosition;
                }
            }
            else if (TreatmentState == TreatmentState.Treating)
            {
                // While treating, the origin follows the pointer, so no swipe can build up.
                firstTouchPosition = Input.mousePosition;
                lastTouchPosition = Input.mousePosition;
            }
        }
    }

    public void ResetTouchPosition()
    {
        // Skipped while OnMouth, so ending a drag on a target keeps the touch state.
        if (TreatmentState != TreatmentState.OnMouth)
        {
            firstTouchPosition = Vector3.zero;
            lastTouchPosition = Vector3.zero;
            direction = Direction.None;
        }
    }

    public Tween SetSyringeToPos(Vector3 posToSet)
    {
        // Places the head, not the syringe origin, on the target. With the syringe at (0,0), the
        // head at (1,-2) and the target at (3,3), the offset is (-1,2), so the syringe moves to
        // (2,5) and puts the head at (3,3). z is pinned to -0.1 and the move takes 0.2 s.
        var headToBase = transform.position - _head.transform.position;
        var posVector = posToSet + headToBase;
        posVector.z = -0.1f;

        return transform.DOMove(posVector, 0.2f).SetEase(Ease.Linear);
    }

    public void AllowInjection()
    {
        // Called when SyringeHead's placement tween ends; it re-arms _canTreat so the next drag
        // begin can inject.
        _isInstrumentDragable = false;
        _canTreat = true;
    }

    public void Injection()
    {
        // Only a syringe sitting on a target can inject.
        if (TreatmentState != TreatmentState.OnMouth)
            return;

        if (_canTreat)
        {
            if (onInjectStart != null) onInjectStart();

            _isInstrumentDragable = true;
            _canTreat = false;

            _startPistonPosition = _piston.transform.localPosition;

            AudioController.PlaySound("Ykol");

            // The collider stays off for the whole push; OnInjectionEnd turns it back on.
            _collider.enabled = false;

            // The piston moves to _endPistonPosition over _injectionDuration (1 s); onInjectEnd
            // fires before the cleanup.
            _piston.transform.DOLocalMove(_endPistonPosition, _injectionDuration).OnComplete(() =>
            {
                if (onInjectEnd != null) onInjectEnd();
                OnInjectionEnd();
            });
        }
    }

    private void OnInjectionEnd()
    {
        // Returns if the syringe is already AtStart, which also stops the cleanup from running a
        // second time.
        if(TreatmentState == TreatmentState.AtStart)
            return;

        _collider.enabled = true;

        _canTreat = true;

        TreatmentState = TreatmentState.AtStart;

        SetStartRotation();
        _piston.transform.localPosition = _startPistonPosition;

        if (AudioController.IsSoundPlaying("Ykol"))
        {
            AudioController.StopSound("Ykol");
        }

        if (AnesthesiaType == AnesthesiaType.Local)
        {
            // Without a recorded Target, the local branch neither cures a tooth nor returns to the
            // tray.
            if (_head.Target != null)
            {
                // Target must carry a Gum component, whose AttachedTooth is cured before the tray
                // return.
                var tooth = _head.Target.GetComponent<Gum>().AttachedTooth;

                tooth.CureGum();

                ReturnInstrumentToTray(() =>
                {
                    if (OnTreatmentEnd != null)
                        OnTreatmentEnd(MouthStatisticType.BadGumTeeth);
                });
            }
        }
        else
        {
            if (OnGloalAnesthesiaInjected != null)
                OnGloalAnesthesiaInjected(_head.Target);

            // OnTreatmentEnd is passed as the ReturnInstrumentToTray callback, with
            // GlobalAnesthesiaPoints here and BadGumTeeth in the local branch.
            ReturnInstrumentToTray(() =>
            {
                if (OnTreatmentEnd != null)
                    OnTreatmentEnd(MouthStatisticType.GlobalAnesthesiaPoints);
            });
        }
    }

    public override bool IsInstrumentNecessary(MouthStatistic statisticsToCheck, InstrumentsGroupType instrumetnGroupType)
    {
        // Decides from _currentMouthStatistic: available while its list (global points or bad gum
        // teeth) is non-empty. Once the list is empty, it becomes TreatmentEnd if it had been in
        // use, otherwise NotAvaliableToWork.
        if (_anesthesiaType == AnesthesiaType.Global)
        {
            if (_currentMouthStatistic.GlobalAnesthesiaPoints.Count > 0)
            {
                UsingStateOfInstument = InstrumentState.AvaliableToWork;
            }
            else if (UsingStateOfInstument == InstrumentState.AvaliableToWork || UsingStateOfInstument == InstrumentState.WaitingPreviousTreatment)
            {
                UsingStateOfInstument = InstrumentState.TreatmentEnd;
            }
            else
            {
                UsingStateOfInstument = InstrumentState.NotAvaliableToWork;
            }
        }
        else
        {
            if (_currentMouthStatistic.BadGumTeeth.Count > 0)
            {
                UsingStateOfInstument = InstrumentState.AvaliableToWork;
            }
            else if (UsingStateOfInstument == InstrumentState.AvaliableToWork)
            {
                UsingStateOfInstument = InstrumentState.TreatmentEnd;
            }
            else
            {
                UsingStateOfInstument = InstrumentState.NotAvaliableToWork;
            }
        }

        // True for AvaliableToWork or WaitingPreviousTreatment.
        return (UsingStateOfInstument == InstrumentState.AvaliableToWork
                || UsingStateOfInstument == InstrumentState.WaitingPreviousTreatment);
    }

    public override void HideInstrument()
    {
        // Snaps the tray to the anchor's EndPos and moves it to StartPos over 1 s with InOutBack
        // easing, without waiting on anything. ZoomedHorizontal anchors are refreshed first and
        // their tray is deactivated at the end.
        _instumentIsShown = false;
        _currentAlignmentAnchor.IsEmployed = false;

        if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
        {
            _currentAlignmentAnchor.UpdateAnchor();
        }

        _instrumentTray.transform.position = _currentAlignmentAnchor.EndPos;

        _instrumentTray.transform.DOMove(_currentAlignmentAnchor.StartPos, 1)
                                 .SetEase(Ease.InOutBack)
                                 .OnComplete(() =>{

                                     InstumentIsShown = false;

                                     if (_currentAlignmentAnchor.AlingnmentOrientation == AlignmentType.ZoomedHorizontal)
                                     {
                                         _instrumentTray.SetActive(false);
                                     }
                                 });
    }
}
