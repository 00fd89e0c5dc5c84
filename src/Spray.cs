/*
 * Lets the player drag a spray with the mouse through OnMouseDown, OnMouseDrag and OnMouseUp.
 * While held, it lifts its sprites above others and detaches from its tray parent. On release or
 * BlockSpray, it flies back to its stored local position at a constant speed. SprayHead events
 * show, hide and fill an indicator image. InitSpray must run before any mouse input, since it
 * stores the enabler, collider and parent used by the handlers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Spray : MonoBehaviour
{
    [SerializeField] private GameObject _shadow;
    [SerializeField] private SprayHead _sprayHead;
    [SerializeField] private Image _indicatorImage;

    private SprayEnabler _spraysEnabler;
    public bool wasPlayed = false;
    public Transform particles;
    public Spray SecondSpray;

    public bool IsOnTray { get; private set; }
    /// <summary>
    /// While true, every mouse handler ignores input.
    /// </summary>
    public bool IsBlocked { get; set; }
    private Vector3 _startPosition;
    /// <summary>
    /// True during the return tween; it blocks dragging and a second return.
    /// </summary>
    private bool _onRoadToTray;

    private Vector3 _screenPoint;
    private Vector3 _offset;
    private Vector3 _dragPosition;
    private Vector3 _mousePos;

    private Vector3 _startScale;

    public System.Action<Spray> OnSprayTouched;

    private Collider2D _collider;
    private Transform _startParent;
    /// <summary>
    /// Return speed in world units per second.
    /// </summary>
    private float _speedOfReturn = 6;

    /// <summary>
    /// Adds valueToChange to every child sprite's order, and an empty layerName keeps the layers.
    /// The +10 lift and the -10 drop must pair, or the sorting order drifts.
    /// </summary>
    private void ChangeChildrensSpriteSettings(int valueToChange, string layerName = "")
    {
        SpriteRenderer[] childrenSpriteRenders = transform.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < childrenSpriteRenders.Length; i++)
        {
            childrenSpriteRenders[i].sortingOrder += valueToChange;
            if (layerName != string.Empty)
            {
                childrenSpriteRenders[i].sortingLayerName = layerName;
            }
        }
    }

    public void InitSpray(SprayEnabler sprayEnabler)
    {
        _spraysEnabler = sprayEnabler;
        _collider = GetComponent<Collider2D>();
        _startParent = transform.parent;

        // Head events switch the fill indicator on and off and update its value.
        _sprayHead.OnSprayEnterMouth += StartSprayHolder;
        _sprayHead.OnSprayLeaveMouth += EndSprayHolder;
        _sprayHead.OnSprayChangeCloudEmission += UpdateSprayValue;
    }

    void OnMouseDown()
    {
        if (IsBlocked)
        {
            return;
        }

        // The local position is recorded in tray-parent space before unparenting, because the
        // return tween moves back to it.
        _startPosition = transform.localPosition;
        _startScale = transform.localScale;
        IsOnTray = false;
        OnSprayTouched?.Invoke(this);
        ChangeChildrensSpriteSettings(10, "God");
        _shadow.SetActive(false);

        _screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The offset keeps the grab point under the cursor, and the screen z keeps the spray at
        // its depth.
        _offset = transform.position - Camera.main.ScreenToWorldPoint(
                      new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z));
        // Detaching lets the drag move the spray freely in world space.
        transform.parent = null;
    }

    void OnMouseDrag()
    {
        if (IsBlocked)
        {
            return;
        }

        // A disabled treatment or a return in progress freezes the spray where it is.
        if (_spraysEnabler.TreatmentState == TreatmentState.Disabled || _onRoadToTray)
        {
            return;
        }

        // The head may spray only while being dragged; mouse up clears this.
        _sprayHead.CanSpray = true;
        IsOnTray = false;
        Vector3 p_mousePos = Input.mousePosition;
        _mousePos.Set(p_mousePos.x, p_mousePos.y, _screenPoint.z);
        _dragPosition = Camera.main.ScreenToWorldPoint(_mousePos) + _offset;
        transform.position = _dragPosition;
    }

    void OnMouseUp()
    {
        // Cleared before the blocked check, so spraying stops even when blocked.
        _sprayHead.CanSpray = false;
        if (IsBlocked)
        {
            return;
        }

        if (_onRoadToTray)
        {
            return;
        }

        if (!IsOnTray)
        {
            ReturnInstrumentToTray();
        }
    }

    private float GetMovingDuration(Vector3 startPosition, Vector3 endPosition, float movingSpeed)
    {
        float distance = Vector3.Distance(startPosition, endPosition);
        // For example, a distance of 3 at speed 6 gives a 0.5 s return, so every return moves at
        // the same speed.
        return distance / movingSpeed;
    }

    public void BlockSpray()
    {
        IsBlocked = true;
        // Blocking also sends a held spray home.
        ReturnInstrumentToTray();
    }

    public void ReturnInstrumentToTray(System.Action onReturnToTray = null)
    {
        // A second call during the flight or on the tray returns at once, and its callback never
        // runs.
        if (_onRoadToTray || IsOnTray)
        {
            return;
        }

        _sprayHead.BlockSprayHead();
        // Reparents before the local move, because _startPosition is local to _startParent.
        transform.SetParent(_startParent);
        _onRoadToTray = true;
        // With the collider off, the spray cannot be grabbed mid-flight.
        _collider.enabled = false;
        Vector3 startPos = transform.position;
        // The target in world space, used only to measure the distance.
        Vector3 returnPos = _startParent.TransformPoint(_startPosition);
        float movingDuration = GetMovingDuration(startPos, returnPos, _speedOfReturn);
        transform.DOLocalMove(_startPosition, movingDuration).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // The collider comes back only if treatment is not disabled.
                if (_spraysEnabler.TreatmentState != TreatmentState.Disabled)
                {
                    _collider.enabled = true;
                }

                IsOnTray = true;
                _onRoadToTray = false;
                _shadow.SetActive(true);
                // Undoes the lift done in OnMouseDown.
                ChangeChildrensSpriteSettings(-10, "Instruments");
                onReturnToTray?.Invoke();
            });
    }

    public void Activate()
    {
        _collider.enabled = true;
    }

    public void Deactivate()
    {
        _collider.enabled = false;
    }

    public void ResetRendererValues()
    {
        // Lowers the order by 10 whether or not the spray was lifted.
        ChangeChildrensSpriteSettings(-10, "Instruments");
    }

    #region [[ SPRAY INDICATOR ]]

    void StartSprayHolder()
    {
        _indicatorImage.gameObject.SetActive(true);
    }

    void EndSprayHolder()
    {
        _indicatorImage.gameObject.SetActive(false);
    }

    void UpdateSprayValue(float fillCoeficientToSet)
    {
        // The value goes straight to Image.fillAmount, which uses the 0 to 1 range.
        _indicatorImage.fillAmount = fillCoeficientToSet;
    }

    #endregion
}
