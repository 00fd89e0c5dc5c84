using System;
using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;

/// <summary>
/// The Treatment scene's own script. It hands each instrument the MouthStatistic of the scene's
/// teeth and shows the needed ones at free anchors. After each treatment it takes the treated
/// teeth, points and clouds off the statistic, hides the trays no longer needed and shows the newly
/// needed ones; once none is needed, the rank gains and the menu comes back.
/// </summary>
public class TreatmentStarter : MonoBehaviour
{
    /// <summary>The mouth of the running treatment.</summary>
    public static MouthStatistic Current { get; private set; }

    [SerializeField] private CharNames _patient;
    [SerializeField] private SpineController _face;
    [SerializeField] private List<Tooth> _badGumTeeth;
    [SerializeField] private List<Tooth> _scurfTeeth;
    [SerializeField] private List<Tooth> _sealTeeth;
    [SerializeField] private List<ParticleSystem> _anesthesiaPoints;
    [SerializeField] private List<SmellsCloud> _smellsClouds;
    [SerializeField] private BaseInstrument[] _instruments;
    [SerializeField] private AlignmentAnchor[] _anchors;

    private readonly List<BaseInstrument> _shownInstruments = new List<BaseInstrument>();

    private void Start()
    {
        Current = new MouthStatistic(new List<Tooth>(), _badGumTeeth, new List<Tooth>(), new List<Tooth>(), new List<Tooth>(),
            new List<Tooth>(), _scurfTeeth, _sealTeeth, new List<Tooth>(), new List<Tooth>(), new List<Bacterium>(),
            _anesthesiaPoints, _smellsClouds, false, false, false);
        _face.SetFaceSkin(_patient);

        foreach (var tooth in _sealTeeth) tooth.OnSealAdded += UpdateTreatment;
        foreach (var cloud in _smellsClouds) cloud.OnCloudGone += UpdateTreatment;
        foreach (var instrument in _instruments)
        {
            instrument.SetMouthStatistic(Current);
            instrument.OnTreatmentEnd += treated => UpdateTreatment();
            var syringe = instrument as Syringe;
            if (syringe == null) continue;
            syringe.onSyringeStart += _face.Fear;
            syringe.onInjectStart += _face.Pain;
            syringe.OnGloalAnesthesiaInjected += point => Current.GlobalAnesthesiaPoints.Remove(point.GetComponent<ParticleSystem>());
        }

        UpdateTreatment();
    }

    private void UpdateTreatment()
    {
        if (Current.AreAllDiseasesCaried) return;
        Current.BadGumTeeth.RemoveAll(tooth => tooth.IsGumCured);
        Current.SealNecessityTeeth.RemoveAll(tooth => tooth.HasSeal);
        Current.SmellsClouds.RemoveAll(cloud => !cloud.gameObject.activeSelf);

        var anyNecessary = false;
        foreach (var instrument in _instruments)
        {
            var necessary = instrument.IsInstrumentNecessary(Current, default(InstrumentsGroupType));
            anyNecessary |= necessary;
            if (necessary == _shownInstruments.Contains(instrument)) continue;

            if (necessary)
            {
                _shownInstruments.Add(instrument);
                instrument.ShowInstrument(Array.Find(_anchors, anchor => !anchor.IsEmployed));
            }
            else
            {
                _shownInstruments.Remove(instrument);
                instrument.HideInstrument();
            }
        }

        if (anyNecessary) return;
        Current.SetAllDiseasesCaried(true);
        RangChange.isRangShow = true;
        SceneLoader.SwitchToScene(Scenes.MainMenu);
    }
}
