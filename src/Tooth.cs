using System;
using UnityEngine;

public class Tooth : MonoBehaviour
{
    [SerializeField] private SealState _sealPatch;

    public bool HasSeal { get; private set; }
    public bool IsGumCured { get; private set; }
    public Action OnSealAdded;

    private void Awake()
    {
        // Switches the seal patch on; its renderer stays off until the probe seals it.
        if (_sealPatch != null)
        {
            _sealPatch.Activate(this);
        }
    }

    public void AddSeal()
    {
        HasSeal = true;
        OnSealAdded?.Invoke();
    }

    public void CureGum()
    {
        IsGumCured = true;
    }
}
