using UnityEngine;

/// <summary>
/// Place an instrument tray slides between: from StartPos, off screen, to EndPos when shown.
/// </summary>
public class AlignmentAnchor : MonoBehaviour
{
    [SerializeField] private Transform _startMark;
    [SerializeField] private Transform _endMark;
    [SerializeField] private AlignmentType _orientation;
    [SerializeField] private AlignmentSide _side;

    public bool IsEmployed { get; set; }
    public AlignmentType AlingnmentOrientation => _orientation;
    public AlignmentSide AlingmentSide => _side;
    public Vector3 StartPos { get; private set; }
    public Vector3 EndPos { get; private set; }

    private void Awake()
    {
        UpdateAnchor();
    }

    public void UpdateAnchor()
    {
        StartPos = _startMark.position;
        EndPos = _endMark.position;
    }
}
