using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TreatmentTests : EngineTest
{
    static MouthStatistic Mouth => TreatmentStarter.Current;

    public TreatmentTests()
    {
        Load("Treatment");
    }

    [Fact]
    public void SealingTakesMaterialFromTheJarAndSealsTheMarkedTooth()
    {
        Assert.True(AudioController.IsSoundPlaying("r-41"));
        Assert.True(Find<SpriteRenderer>("ProbeHelper").enabled);
        Play("wait 1.5", "press -7.5 -2");
        Assert.True(AudioController.IsSoundPlaying("r-43"));
        Assert.True(Find<SpriteRenderer>("MaterialHelper").enabled);

        Play("move 7.5 3", "wait 0.1");
        Assert.Equal(0.875f, Find<Transform>("seal_material_instrument").localScale.x, 3);
        Assert.True(Find<SpriteRenderer>("ProbeHead").enabled);

        Play("move 1 1.5", "wait 1");
        var patch = Find<SpriteRenderer>("SealTooth2");
        Assert.Equal("sealed", patch.sprite.name);
        Assert.Equal(1f, patch.color.a);
        Assert.True(Find<Tooth>("Tooth2").HasSeal);
        Assert.False(Find<SpriteRenderer>("ProbeHead").enabled);

        Play("release", "wait 1");
        Assert.Equal(new Vector3(-7.5f, -2, 0), Find<Transform>("SealProbe").position);
    }

    [Fact]
    public void SprayingShrinksTheCloudUntilItIsGoneAndTheSprayReturns()
    {
        Play("wait 1.5", "press 7 0.6", "release", "wait 1");
        Assert.Equal(7f - 2.075f, Find<Transform>("Napkin").position.x, 3);

        Play("press 6.5 0", "move 0 -1", "wait 0.2");
        Assert.True(Find<ParticleSystem>("Spray1Nozzle").isPlaying);
        Assert.True(AudioController.IsSoundPlaying("spraying"));
        var left = Find<Image>("Spray1Indicator").fillAmount;
        Assert.InRange(left, 0.6f, 0.95f);
        Assert.Equal(left, Mouth.SmellsClouds[0].transform.localScale.x, 3);

        Play("wait 1.5");
        Assert.False(Mouth.SmellsClouds[0].gameObject.activeSelf);
        Assert.False(Find<ParticleSystem>("Spray1Nozzle").isPlaying);

        Play("release", "wait 0.5");
        Assert.NotEqual(new Vector3(6.5f, 0, 0), Find<Transform>("Spray1").position);
        Play("wait 1.5");
        Assert.Equal(new Vector3(6.5f, 0, 0), Find<Transform>("Spray1").position);
    }

    [Fact]
    public void DisablingTheSpraysWaitsForBothOnTheTrayBeforeTheTrayHides()
    {
        var enabler = Find<SprayEnabler>("SprayEnabler");
        var napkin = Find<Transform>("Napkin");
        var tray = GameObject.Find("SprayTray");
        Play("wait 1.5", "press 7 0.6", "release", "wait 1", "press 7.5 0", "move 3 -3");

        Mouth.SmellsClouds.Clear();
        Assert.False(enabler.IsInstrumentNecessary(Mouth, default(InstrumentsGroupType)));
        enabler.HideInstrument();
        Play("wait 0.5");
        Assert.True(enabler.Enabled);
        Assert.Equal(7f, tray.transform.position.x, 3);

        Play("release", "wait 3");
        Assert.False(enabler.Enabled);
        Assert.Equal(0f, napkin.localPosition.x, 3);
        Assert.Equal(11f, tray.transform.position.x, 3);
        Assert.False(tray.activeSelf);
    }

    [Fact]
    public void LocalAnesthesiaCuresTheGumsToothAndEndsTheTreatment()
    {
        var ended = new List<MouthStatisticType>();
        Find<Syringe>("LocalSyringe").OnTreatmentEnd += ended.Add;

        Play("wait 1.5", "press -7.5 3", "move -1 2.2", "wait 0.5", "release", "wait 0.2");
        Assert.Equal(new Vector3(-1, 2.2f, -0.1f), Find<Transform>("LocalSyringeNeedle").position);

        Play("press -1 1.5", "release", "wait 0.5");
        Assert.True(AudioController.IsSoundPlaying("Ykol"));
        Assert.False(Find<Tooth>("Tooth1").IsGumCured);

        Play("wait 1.5");
        Assert.True(Find<Tooth>("Tooth1").IsGumCured);
        Assert.Equal(new[] { MouthStatisticType.BadGumTeeth }, ended);
        Assert.Equal(new Vector3(-7.5f, 3, 0), Find<Transform>("LocalSyringe").position);
    }

    [Fact]
    public void GlobalSyringeTakesOnlyTheNoGumPointAndRaisesItsEvents()
    {
        var syringe = Find<Syringe>("GlobalSyringe");
        var ended = new List<MouthStatisticType>();
        GameObject injected = null;
        syringe.OnTreatmentEnd += ended.Add;
        syringe.OnGloalAnesthesiaInjected += target => injected = target;

        Play("wait 1.5", "press -7.5 0.5");
        Assert.Equal(TreatmentState.Treating, syringe.TreatmentState);
        Play("move -1 2.2", "wait 0.5");
        Assert.Equal(TreatmentState.Treating, syringe.TreatmentState);
        Play("move 0 -2.5", "wait 0.5", "release");
        Assert.Equal(TreatmentState.OnMouth, syringe.TreatmentState);

        Play("press 0 -3.2", "wait 0.3", "press 0 -3.2", "release", "wait 2");
        Assert.Equal("AnesthesiaPoint", injected.name);
        Assert.Equal(new[] { MouthStatisticType.GlobalAnesthesiaPoints }, ended);
        Assert.Equal(TreatmentState.AtStart, syringe.TreatmentState);
    }

    [Fact]
    public void BrushingPlaysBubblesAndSoundOnlyWhileMovingOverATooth()
    {
        var brush = Find<Toothbtrush>("Toothbrush");
        var bubbles = Find<ParticleSystem>("BrushHead");
        Mouth.ScurfTeeth.Add(Find<Tooth>("Tooth1"));
        Assert.True(brush.IsInstrumentNecessary(Mouth, default(InstrumentsGroupType)));
        brush.ShowInstrument(Find<AlignmentAnchor>("AnchorRightBottom"));

        Play("wait 1.5", "press 7.5 -3", "move -1 0.8", "move -0.8 0.8", "wait 0.1");
        Assert.True(bubbles.isEmitting);
        Assert.True(AudioController.IsSoundPlaying("toothbrush"));

        Play("wait 0.6");
        Assert.False(bubbles.isEmitting);
        Assert.False(AudioController.IsSoundPlaying("toothbrush"));

        Play("move -1 0.8", "wait 0.1");
        Assert.True(AudioController.IsSoundPlaying("toothbrush"));
        Play("release", "wait 1");
        Assert.False(bubbles.isEmitting);
        Assert.False(AudioController.IsSoundPlaying("toothbrush"));
        Assert.Equal(new Vector3(7.5f, -3, 0), brush.transform.position);
    }

    [Fact]
    public void NecessityFollowsEachInstrumentsRulesAsTheSharedListsChange()
    {
        var none = new List<Tooth>();
        var tooth = new List<Tooth> { Find<Tooth>("Tooth1") };
        var seal = new List<Tooth>(tooth);
        var caries = new List<Tooth>(tooth);
        var gums = new List<Tooth>(tooth);
        var bacteria = new List<Bacterium> { new GameObject("germ").AddComponent<Bacterium>() };
        var clouds = new List<SmellsCloud>(Mouth.SmellsClouds);
        var points = new List<ParticleSystem>(Mouth.GlobalAnesthesiaPoints);
        var mouth = new MouthStatistic(none, gums, none, caries, none, none, none, seal, none, none, bacteria, points, clouds, false, false, false);
        bool Needed(string name)
        {
            var instrument = Find<BaseInstrument>(name);
            instrument.SetMouthStatistic(mouth);
            return instrument.IsInstrumentNecessary(mouth, default(InstrumentsGroupType));
        }

        Assert.True(Needed("SealProbe"));
        seal.Clear();
        Assert.True(Needed("SealProbe"));
        Assert.Equal(InstrumentState.WaitingPreviousTreatment, Find<SealProbe>("SealProbe").UsingStateOfInstument);
        caries.Clear();
        Assert.False(Needed("seal_material_instrument"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<SealMaterial>("seal_material_instrument").UsingStateOfInstument);

        Assert.True(Needed("SprayEnabler"));
        Assert.Equal(InstrumentState.WaitingPreviousTreatment, Find<SprayEnabler>("SprayEnabler").UsingStateOfInstument);
        bacteria.Clear();
        Assert.True(Needed("SprayEnabler"));
        Assert.True(Find<SprayEnabler>("SprayEnabler").Enabled);
        clouds.Clear();
        Assert.False(Needed("SprayEnabler"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<SprayEnabler>("SprayEnabler").UsingStateOfInstument);

        Assert.True(Needed("GlobalSyringe"));
        points.Clear();
        Assert.False(Needed("GlobalSyringe"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<Syringe>("GlobalSyringe").UsingStateOfInstument);
        Assert.False(Find<Syringe>("GlobalSyringe").Enabled);

        Assert.True(Needed("LocalSyringe"));
        gums.Clear();
        Assert.False(Needed("LocalSyringe"));
        Assert.Equal(InstrumentState.NotAvaliableToWork, Find<Syringe>("LocalSyringe").UsingStateOfInstument);
        Assert.False(Needed("LocalSyringe"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<Syringe>("LocalSyringe").UsingStateOfInstument);

        Assert.False(Needed("Toothbrush"));
        Assert.Equal(InstrumentState.NotAvaliableToWork, Find<Toothbtrush>("Toothbrush").UsingStateOfInstument);
    }

    [Fact]
    public void HidingSlidesTheTrayBackToItsAnchorsStartAndPutsItAway()
    {
        Play("wait 1.5");
        var probe = Find<SealProbe>("SealProbe");
        Assert.True(probe.InstumentIsShown);
        probe.HideInstrument();
        Play("wait 0.5");
        Assert.InRange(GameObject.Find("ProbeTray").transform.position.x, -11f, -7.5f);
        Play("wait 1");
        Assert.False(probe.InstumentIsShown);
        Assert.Null(GameObject.Find("ProbeTray"));
    }
}
