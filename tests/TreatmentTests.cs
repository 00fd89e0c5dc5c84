/*
 * Drives the Treatment scene with pointer events through Play, one instrument at a time: sealing,
 * spraying, both syringes and brushing, then the necessity rules and a full treatment that ends in
 * the menu. The constructor loads Treatment before each test. Mouth reads
 * TreatmentStarter.Current, the scene's shared MouthStatistic, whose lists shrink as problems are
 * treated. Most scripts wait 1.5 s before the first press.
 */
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
        // On load the r-41 voice and the probe hint play; pressing the probe at (-7.5, -2)
        // switches to the r-43 voice and the material hint.
        Assert.True(AudioController.IsSoundPlaying("r-41"));
        Assert.True(Find<SpriteRenderer>("ProbeHelper").enabled);
        Play("wait 1.5", "press -7.5 -2");
        Assert.True(AudioController.IsSoundPlaying("r-43"));
        Assert.True(Find<SpriteRenderer>("MaterialHelper").enabled);

        // Dipping into the jar at (7.5, 3) takes material: the jar shrinks to 0.875 on x and the
        // probe head shows it.
        Play("move 7.5 3", "wait 0.1");
        Assert.Equal(0.875f, Find<Transform>("seal_material_instrument").localScale.x, 3);
        Assert.True(Find<SpriteRenderer>("ProbeHead").enabled);

        // A second over Tooth2 at (1, 1.5) seals it: the patch shows the sealed sprite at full
        // alpha and the probe head is emptied.
        Play("move 1 1.5", "wait 1");
        var patch = Find<SpriteRenderer>("SealTooth2");
        Assert.Equal("sealed", patch.sprite.name);
        Assert.Equal(1f, patch.color.a);
        Assert.True(Find<Tooth>("Tooth2").HasSeal);
        Assert.False(Find<SpriteRenderer>("ProbeHead").enabled);
    }

    [Fact]
    public void SprayingShrinksTheCloudUntilItIsGoneThenTheSpraysReturnBeforeTheTrayHides()
    {
        var tray = GameObject.Find("SprayTray");
        var enabler = Find<SprayEnabler>("SprayEnabler");
        // Pressing and releasing the tray at x 7 moves the napkin to 2.075 left of that point
        // within a second.
        Play("wait 1.5", "press 7 0.6", "release", "wait 1");
        Assert.Equal(7f - 2.075f, Find<Transform>("Napkin").position.x, 3);

        // While spraying, the indicator and the cloud's x scale fall together; after 0.2 s both
        // lie between 0.6 and 0.95.
        Play("press 6.5 0", "move 0 -1", "wait 0.2");
        Assert.True(Find<ParticleSystem>("Spray1Nozzle").isPlaying);
        Assert.True(AudioController.IsSoundPlaying("spraying"));
        var left = Find<Image>("Spray1Indicator").fillAmount;
        Assert.InRange(left, 0.6f, 0.95f);
        Assert.Equal(left, GameObject.Find("SmellCloud").transform.localScale.x, 3);

        // A further second removes the cloud from the shared list and stops the nozzle, while the
        // tray stays enabled at x 7.
        Play("wait 1");
        Assert.Empty(Mouth.SmellsClouds);
        Assert.False(Find<ParticleSystem>("Spray1Nozzle").isPlaying);
        Assert.True(enabler.Enabled);
        Assert.Equal(7f, tray.transform.position.x, 3);

        // 1.5 s later the held spray is back at (6.5, 0); releasing then disables the enabler,
        // resets the extra napkin and hides the tray at x 11.
        Play("wait 1.5");
        Assert.Equal(new Vector3(6.5f, 0, 0), Find<Transform>("Spray1").position);
        Play("release", "wait 1.5");
        Assert.False(enabler.Enabled);
        Assert.Equal(0f, enabler.AdditiveNapkin.localPosition.x, 3);
        Assert.False(tray.activeSelf);
        Assert.Equal(11f, tray.transform.position.x, 3);
    }

    [Fact]
    public void LocalAnesthesiaCuresTheGumsToothAndEndsTheTreatment()
    {
        var ended = new List<MouthStatisticType>();
        Find<Syringe>("LocalSyringe").OnTreatmentEnd += ended.Add;

        // The needle follows the drag to (-1, 2.2) and sits slightly in front at z -0.1 after
        // release.
        Play("wait 1.5", "press -7.5 3", "move -1 2.2", "wait 0.5", "release", "wait 0.2");
        Assert.Equal(new Vector3(-1, 2.2f, -0.1f), Find<Transform>("LocalSyringeNeedle").position);

        // Tapping the gum at (-1, 1.5) injects: Ykol plays at once, but the gum counts as cured
        // only after 2 s in all, when OnTreatmentEnd reports BadGumTeeth.
        Play("press -1 1.5", "release", "wait 0.5");
        Assert.True(AudioController.IsSoundPlaying("Ykol"));
        Assert.False(Find<Tooth>("Tooth1").IsGumCured);

        Play("wait 1.5");
        Assert.True(Find<Tooth>("Tooth1").IsGumCured);
        Assert.Equal(new[] { MouthStatisticType.BadGumTeeth }, ended);
    }

    [Fact]
    public void GlobalSyringeTakesOnlyTheNoGumPointAndRaisesItsEvents()
    {
        var syringe = Find<Syringe>("GlobalSyringe");
        var ended = new List<MouthStatisticType>();
        GameObject injected = null;
        syringe.OnTreatmentEnd += ended.Add;
        syringe.OnGloalAnesthesiaInjected += target => injected = target;

        // Over the gums at (-1, 2.2) the global syringe stays Treating; only a release at (0,
        // -2.5) leaves it OnMouth.
        Play("wait 1.5", "press -7.5 0.5");
        Assert.Equal(TreatmentState.Treating, syringe.TreatmentState);
        Play("move -1 2.2", "wait 0.5");
        Assert.Equal(TreatmentState.Treating, syringe.TreatmentState);
        Play("move 0 -2.5", "wait 0.5", "release");
        Assert.Equal(TreatmentState.OnMouth, syringe.TreatmentState);

        // Two presses at (0, -3.2) and a release inject; after 2 s the target is the
        // AnesthesiaPoint object and the end event carries GlobalAnesthesiaPoints.
        Play("press 0 -3.2", "wait 0.3", "press 0 -3.2", "release", "wait 2");
        Assert.Equal("AnesthesiaPoint", injected.name);
        Assert.Equal(new[] { MouthStatisticType.GlobalAnesthesiaPoints }, ended);
    }

    [Fact]
    public void BrushingPlaysBubblesAndSoundOnlyWhileMovingOverATooth()
    {
        // The scenes are registered again with a scurf patient, so there is something to brush,
        // and Treatment is reloaded.
        GameScenes.Register(scurfPatient: true);
        Load("Treatment");
        var brush = Find<Toothbtrush>("Toothbrush");
        var bubbles = Find<ParticleSystem>("BrushHead");

        // Moving over a tooth emits bubbles and plays the toothbrush sound; 0.6 s without movement
        // stops both, a new move restarts the sound, and release returns the brush to (7.5, -3).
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
        // A separate statistic built from its own lists, so each list can be cleared to flip one
        // instrument's rule without touching the scene's statistic.
        var none = new List<Tooth>();
        var tooth = new List<Tooth> { Find<Tooth>("Tooth1") };
        var seal = new List<Tooth>(tooth);
        var caries = new List<Tooth>(tooth);
        var gums = new List<Tooth>(tooth);
        var bacteria = new List<Bacterium> { new GameObject("germ").AddComponent<Bacterium>() };
        var clouds = new List<SmellsCloud>(Mouth.SmellsClouds);
        var points = new List<ParticleSystem>(Mouth.GlobalAnesthesiaPoints);
        var mouth = new MouthStatistic(none, gums, none, caries, none, none, none, seal, none, none, bacteria, points, clouds, false, false, false);
        // Needed points the instrument at this statistic before asking, with the default group
        // type.
        bool Needed(string name)
        {
            var instrument = Find<BaseInstrument>(name);
            instrument.SetMouthStatistic(mouth);
            return instrument.IsInstrumentNecessary(mouth, default(InstrumentsGroupType));
        }

        // SealProbe stays needed with an empty seal list but reports WaitingPreviousTreatment;
        // once caries is empty too, the material is no longer needed and reports TreatmentEnd.
        Assert.True(Needed("SealProbe"));
        seal.Clear();
        Assert.True(Needed("SealProbe"));
        Assert.Equal(InstrumentState.WaitingPreviousTreatment, Find<SealProbe>("SealProbe").UsingStateOfInstument);
        caries.Clear();
        Assert.False(Needed("seal_material_instrument"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<SealMaterial>("seal_material_instrument").UsingStateOfInstument);

        // The spray waits while bacteria remain, is enabled once they are gone, and ends only when
        // the clouds are empty as well.
        Assert.True(Needed("SprayEnabler"));
        Assert.Equal(InstrumentState.WaitingPreviousTreatment, Find<SprayEnabler>("SprayEnabler").UsingStateOfInstument);
        bacteria.Clear();
        Assert.True(Needed("SprayEnabler"));
        Assert.True(Find<SprayEnabler>("SprayEnabler").Enabled);
        clouds.Clear();
        Assert.False(Needed("SprayEnabler"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<SprayEnabler>("SprayEnabler").UsingStateOfInstument);

        // The global syringe ends and disables itself when no anesthesia points remain; the local
        // one ends when no bad gums remain.
        Assert.True(Needed("GlobalSyringe"));
        points.Clear();
        Assert.False(Needed("GlobalSyringe"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<Syringe>("GlobalSyringe").UsingStateOfInstument);
        Assert.False(Find<Syringe>("GlobalSyringe").Enabled);

        Assert.True(Needed("LocalSyringe"));
        gums.Clear();
        Assert.False(Needed("LocalSyringe"));
        Assert.Equal(InstrumentState.TreatmentEnd, Find<Syringe>("LocalSyringe").UsingStateOfInstument);

        // With this statistic the toothbrush is not needed and reports NotAvaliableToWork.
        Assert.False(Needed("Toothbrush"));
        Assert.Equal(InstrumentState.NotAvaliableToWork, Find<Toothbtrush>("Toothbrush").UsingStateOfInstument);
    }

    [Fact]
    public void ATreatmentRecordsEachEndHidesTheFinishedTraysAndGoesBackToTheMenuWithTheRanksGain()
    {
        // The full treatment in order: spray, seal, local then global anesthesia. Each finished
        // stage hides its trays, and the face, with skin 6, shows fear on taking the syringe and
        // pain on injection.
        var face = Find<Spine.Unity.SkeletonAnimation>("FaceSkeleton");
        var trays = System.Array.ConvertAll(new[] { "SprayTray", "ProbeTray", "MaterialTray", "LocalSyringeTray" }, GameObject.Find);
        var probe = Find<Transform>("SealProbe");
        Assert.Equal("6", face.Skeleton.Skin);
        Play("wait 1.5", "press 7 0.6", "release", "wait 1", "press 6.5 0", "move 0 -1", "wait 1.5", "release", "wait 3");
        Assert.Empty(Mouth.SmellsClouds);
        Assert.False(trays[0].activeSelf);

        Play("press -7.5 -2", "move 7.5 3", "wait 0.2", "move 1 1.5", "wait 1");
        Assert.Empty(Mouth.SealNecessityTeeth);
        Play("release", "wait 1.5");
        Assert.False(trays[1].activeSelf || trays[2].activeSelf);
        // The probe goes back to its tray's position before the tray hides.
        Assert.Equal(trays[1].transform.position, probe.position);

        Play("press -7.5 3");
        Assert.Equal("fear", face.AnimationName);
        Play("move -1 2.2", "wait 0.5", "release", "wait 0.2", "press -1 1.5", "release", "wait 0.1");
        Assert.Equal("pain", face.AnimationName);
        Play("wait 3");
        Assert.Empty(Mouth.BadGumTeeth);
        Assert.False(trays[3].activeSelf);

        Play("press -7.5 0.5", "move 0 -2.5", "wait 0.5", "release", "wait 0.3", "press 0 -3.2", "release", "wait 2");
        Assert.Empty(Mouth.GlobalAnesthesiaPoints);
        // With the last point gone, all diseases count as treated, and 3 s later MainMenu is
        // active with 100 rank XP stored.
        Assert.True(Mouth.AreAllDiseasesCaried);
        Play("wait 3");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(100, PlayerPrefs.GetInt("RangXP"));
    }
}
