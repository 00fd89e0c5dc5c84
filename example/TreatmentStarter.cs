using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets a treatment going, which no script of the game does yet: it hands each instrument the
/// MouthStatistic of the scene's teeth and shows the needed ones at their anchors.
/// </summary>
public class TreatmentStarter : MonoBehaviour
{
    /// <summary>The mouth of the running treatment.</summary>
    public static MouthStatistic Current { get; private set; }

    [SerializeField] private List<Tooth> _badGumTeeth;
    [SerializeField] private List<Tooth> _sealTeeth;
    [SerializeField] private List<ParticleSystem> _anesthesiaPoints;
    [SerializeField] private List<SmellsCloud> _smellsClouds;
    [SerializeField] private BaseInstrument[] _instruments;
    [SerializeField] private AlignmentAnchor[] _anchors;

    private void Start()
    {
        Current = new MouthStatistic(new List<Tooth>(), _badGumTeeth, new List<Tooth>(), new List<Tooth>(), new List<Tooth>(),
            new List<Tooth>(), new List<Tooth>(), _sealTeeth, new List<Tooth>(), new List<Tooth>(), new List<Bacterium>(),
            _anesthesiaPoints, _smellsClouds, false, false, false);

        for (var i = 0; i < _instruments.Length; i++)
        {
            _instruments[i].SetMouthStatistic(Current);
            if (_instruments[i].IsInstrumentNecessary(Current, default(InstrumentsGroupType)))
                _instruments[i].ShowInstrument(_anchors[i]);
        }
    }
}
