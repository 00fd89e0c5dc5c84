/*
 * Tweens the object to CompletedPosition over a given time and snaps it back to the local position
 * it had at Awake.
 */
using UnityEngine;
using DG.Tweening;

public class Piston : MonoBehaviour
{
    public Vector3 CompletedPosition;

    private Vector3 startPos;

    private void Awake()
    {
        startPos = transform.localPosition;
    }


    public void InjectionStart(float time)
    {
        transform.DOLocalMove(CompletedPosition, time);
    }

    public void InjectionComplete()
    {
        transform.localPosition = startPos;
    }
}
