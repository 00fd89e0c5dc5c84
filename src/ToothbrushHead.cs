/*
 * Plays brushing feedback for a toothbrush head. Update watches the pointer to decide whether the
 * player is actively moving. The trigger callbacks against layer 12 colliders then switch the
 * bubbles and a looping brushing sound on or off from that flag. Enter and stay do nothing while
 * the brush is Disabled or AtStart, and they read the brush passed to InitToothBrushHead.
 */
using OBTAVEL;
using UnityEngine;

public class ToothbrushHead : MonoBehaviour
{
    public ParticleSystem ToothbrushBubbles;

    private Toothbtrush _toothBrush;

    private float dragDistance;//Distance needed for a swipe to register
    private Vector2 firstTouchPosition;
    private Vector2 lastTouchPosition;

    private bool canPlayParticles;

    private bool isMoving;
    private float countdown;

    public void InitToothBrushHead(Toothbtrush toothbrush)
    {
        // The threshold is 1.5% of screen height: 16.2 pixels on a 1080-pixel screen.
        dragDistance = Screen.height * 0.015f;
        _toothBrush = toothbrush;
    }

    public void StopBubblesEffect()
    {
        ToothbrushBubbles.EnableEmission(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstTouchPosition = Input.mousePosition;
            lastTouchPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            lastTouchPosition = Input.mousePosition;

            // Movement past the threshold on either axis counts as a drag; the origin then jumps
            // to the pointer, so steady motion keeps resetting countdown.
            if (Mathf.Abs(lastTouchPosition.x - firstTouchPosition.x) > dragDistance 
                || Mathf.Abs(lastTouchPosition.y - firstTouchPosition.y) > dragDistance)
            {
                //It's a drag
                isMoving = true;

                countdown = 0;

                firstTouchPosition = Input.mousePosition;
            }
            else
            {
                // Time the pointer has stayed within the threshold. After 0.4 s it cancels
                // isMoving and the sound, but only once canPlayParticles has been set by brushing
                // on contact.
                countdown += Time.deltaTime;

                if(countdown > .4f && canPlayParticles)
                {
                    isMoving = false;
                    if (AudioController.IsSoundPlaying("toothbrush"))
                        AudioController.StopSound("toothbrush");
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isMoving = false;
            if (AudioController.IsSoundPlaying("toothbrush"))
                AudioController.StopSound("toothbrush");
            // Cleared on release; the next press sets a new origin.
            firstTouchPosition = Vector2.zero;
            lastTouchPosition = Vector2.zero;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == 12 && _toothBrush.TreatmentState != TreatmentState.Disabled && _toothBrush.TreatmentState != TreatmentState.AtStart)
        {
            if(isMoving)
            {
                // Loops the sound, starting it only if it is not already playing.
                if (!AudioController.IsSoundPlaying("toothbrush"))
                    AudioController.PlaySound("toothbrush", StreamGroup.FX, 1, true);
                
                ToothbrushBubbles.EnableEmission(true);
                canPlayParticles = true;
            }
            else
            {
                ToothbrushBubbles.EnableEmission(false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exit acts only once brushing has happened during this contact.
        if (other.gameObject.layer == 12 && canPlayParticles)
        {
            canPlayParticles = false;
            ToothbrushBubbles.EnableEmission(false);
            if (AudioController.IsSoundPlaying("toothbrush"))
                AudioController.StopSound("toothbrush");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12 && _toothBrush.TreatmentState != TreatmentState.Disabled && _toothBrush.TreatmentState != TreatmentState.AtStart)
        {
            // Bubbles start on contact before any movement; OnTriggerStay2D switches them off if
            // isMoving is false.
            ToothbrushBubbles.EnableEmission(true);
        }
    }
}
