/*
 * Trigger on the syringe tip that picks a target once the syringe has left AtStart and is not
 * Disabled. A local syringe accepts top or bottom gum colliders; a global one accepts colliders
 * tagged Gum/None. On a match it sets the syringe to OnMouth, moves it so the head lands on the
 * collider, and when that tween ends allows injection and records Target.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class SyringeHead : MonoBehaviour
{
    public GameObject Target { get; private set; }

    private Syringe _syringe;

    public void InitSyringeHead(Syringe syringe)
    {
        _syringe = syringe;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (_syringe.TreatmentState != TreatmentState.AtStart)
        {
            if (coll.tag == "Gum/Top" || coll.tag == "Gum/Bottom")
            {
                if (_syringe.AnesthesiaType == AnesthesiaType.Local)
                {
                    if (_syringe.TreatmentState != TreatmentState.Disabled)
                    {
                        _syringe.TreatmentState = TreatmentState.OnMouth;

                        _syringe.SetSyringeToPos(coll.transform.position).OnComplete(() =>
                        {
                            _syringe.AllowInjection();
                            // Target is assigned only after the move completes, so OnInjectionEnd
                            // reads the collider that was reached.
                            Target = coll.gameObject;
                        });
                    }
                    // A local syringe touching a gum stops here, so it never reaches the global
                    // check below.
                    return;
                }
            }

            if (coll.tag == "Gum/None" && _syringe.AnesthesiaType == AnesthesiaType.Global && _syringe.TreatmentState != TreatmentState.Disabled)
            {
                _syringe.TreatmentState = TreatmentState.OnMouth;

                _syringe.SetSyringeToPos(coll.transform.position).OnComplete(() =>
                {
                    _syringe.AllowInjection();
                    Target = coll.gameObject;
                });
            }
        }
    }
}
