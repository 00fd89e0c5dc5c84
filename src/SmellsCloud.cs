using System;
using UnityEngine;

/// <summary>
/// Bad smell in the mouth. Each spray step takes a step off the cloud; an empty cloud is gone.
/// </summary>
public class SmellsCloud : MonoBehaviour
{
    [SerializeField] private float _decreaseStep = 0.02f;

    private float _amount = 1f;
    private Vector3 _startScale;

    public Action OnCloudGone;

    private void Awake()
    {
        _startScale = transform.localScale;
    }

    /// <summary>
    /// Takes one step off and returns what is left, from 1 to 0.
    /// </summary>
    public float DecreaseSmellCloud()
    {
        _amount = Mathf.Max(0f, _amount - _decreaseStep);
        transform.localScale = _startScale * _amount;

        if (_amount <= 0f)
        {
            gameObject.SetActive(false);
            OnCloudGone?.Invoke();
        }

        return _amount;
    }
}
