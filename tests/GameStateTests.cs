/*
 * Checks game-side behaviours that need little or no scene: the piston tween and the TEstRot
 * timer, MouthStatistic's counting, the face's skins and emotion animations, spawn tasks and the
 * progress reset, the stored purchase flag and the rank bar. Each test starts from EngineTest's
 * fresh engine and prefs file. Tests that need a scene load MainMenu or Treatment first and then
 * read components and PlayerPrefs directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameStateTests : EngineTest
{
    [Fact]
    public void PistonAndTEstRotRunInThePlayerLoop()
    {
        Piston piston = null;
        Engine.Build(() =>
        {
            piston = new GameObject("piston").AddComponent<Piston>();
            piston.transform.localPosition = new Vector3(0, 1);
            piston.CompletedPosition = new Vector3(0, 3);
        });
        new GameObject("rot").AddComponent<TEstRot>();

        // A 1 s injection from y 1 to y 3: at 0.5 s the piston is partway (1.5 to 2.9), at 1.1 s
        // it sits exactly on the completed position, and InjectionComplete returns it to the start
        // at once.
        piston.InjectionStart(1f);
        Engine.Wait(0.5f);
        Assert.InRange(piston.transform.localPosition.y, 1.5f, 2.9f);
        Engine.Wait(0.6f);
        Assert.Equal(new Vector3(0, 3), piston.transform.localPosition);
        piston.InjectionComplete();
        Assert.Equal(new Vector3(0, 1), piston.transform.localPosition);
        // TEstRot logs "aaa" only after a while: nothing by 1.1 s, present by 3.6 s.
        Assert.DoesNotContain("aaa", Engine.Log);
        Engine.Wait(2.5f);
        Assert.Contains("aaa", Engine.Log);
    }

    [Fact]
    public void MouthStatisticCountsWhatRemainsOfEachProblem()
    {
        // Each list is just n fresh Tooth components, so list sizes stand for the expected counts.
        List<Tooth> Teeth(int n) => Enumerable.Range(0, n).Select(i => new GameObject("t").AddComponent<Tooth>()).ToList();
        var clouds = new List<SmellsCloud> { new GameObject("c").AddComponent<SmellsCloud>() };
        var germs = new List<Bacterium> { new GameObject("g").AddComponent<Bacterium>(), new GameObject("g").AddComponent<Bacterium>() };
        // The counts 1 to 6 for Black to Scurf match the lists of sizes 1, 2, 3, 4, 5 and 6, i.e.
        // the 1st and 3rd to 7th tooth lists; none of the 9-tooth lists feeds these diseases.
        // Smell counts the single cloud and Bacteries the two germs.
        var mouth = new MouthStatistic(Teeth(1), Teeth(9), Teeth(2), Teeth(3), Teeth(4), Teeth(5), Teeth(6), Teeth(9), Teeth(9), Teeth(9),
            germs, new List<ParticleSystem>(), clouds, true, false, false);

        var counts = new[] { Disease.Black, Disease.Broken, Disease.Caries, Disease.Yellow, Disease.Garbage, Disease.Scurf, Disease.Smell, Disease.Bacteries }
            .Select(mouth.GetCountOfDisease);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 1, 2 }, counts);
        // An undefined Disease value counts as 0 instead of throwing.
        Assert.Equal(0, mouth.GetCountOfDisease((Disease)99));
        Assert.False(mouth.AreAllDiseasesCaried);
    }

    [Fact]
    public void FaceTakesEachCharactersSkinAndPlaceAndPlaysEmotionsThenIdle()
    {
        Load("Treatment");
        var face = Find<SpineController>("Face");
        var skeleton = Find<SkeletonAnimation>("FaceSkeleton");
        var mouth = Find<SkeletonAnimation>("MouthSkeleton");
        // Each character has its own skin and face x: Drug gives skin 2 at x -2 and Liza skin 4 at
        // x 2. An out-of-range value throws, and afterwards the skeleton reads skin 3.
        face.SetFaceSkin(CharNames.Drug);
        Assert.Equal(("2", -2f), (skeleton.Skeleton.Skin, face.transform.position.x));
        face.SetFaceSkin(CharNames.Liza);
        Assert.Equal(("4", 2f), (skeleton.Skeleton.Skin, face.transform.position.x));
        Assert.Throws<InvalidOperationException>(() => face.SetFaceSkin((CharNames)9));
        Assert.Equal("3", skeleton.Skeleton.Skin);

        // Fear plays on the mouth skeleton at half speed without looping, and is read after a
        // step. Pain plays on the face skeleton, and 1.1 s after it started the face is back on
        // the looping idel at normal speed.
        face.Fear();
        Engine.Step();
        Assert.Equal(("fear", 0.5f, false), (mouth.AnimationName, mouth.timeScale, mouth.loop));
        Engine.Wait(0.5f);
        face.Pain();
        Engine.Wait(0.5f);
        Assert.Equal("pain", skeleton.AnimationName);
        Engine.Wait(0.6f);
        Assert.Equal(("idel", 1f, true), (skeleton.AnimationName, skeleton.timeScale, skeleton.loop));
    }

    [Fact]
    public void SpawnTasksDifficultyAndProgressReset()
    {
        var tasks = new List<DiseasesSpawnTask> { new DiseasesSpawnTask(), new DiseasesSpawnTask() };
        // GameScenes.Add sets the _spawnTasks field from the anonymous object, so GetSpawnTask can
        // be checked by index against the same instance.
        var controller = GameScenes.Add<SpawnTasksController>(new GameObject("tasks"), new { _spawnTasks = tasks });
        Assert.Same(tasks[1], controller.GetSpawnTask(1));

        Load("MainMenu");
        // The reset button puts Level back to 1 from any stored value, here 7.
        PlayerPrefs.SetInt("Level", 7);
        Play("click BtnResetProgress");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void LevelBuyManagerFollowsTheStoredPurchaseAndSurvivesSceneLoads()
    {
        Load("MainMenu");
        // wasPaid follows AdmobDisabled when the menu loads: unset gives false, 1 gives true and 5
        // gives false again.
        Assert.False(LevelBuyManager.instance.wasPaid);

        PlayerPrefs.SetInt("AdmobDisabled", 1);
        // The manager is still found after the switch to Treatment, so it outlives the scene load.
        Play("click BtnPlay", "wait 0.1");
        Assert.Equal("Treatment", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("LevelBuyManager"));
        Load("MainMenu");
        Assert.True(LevelBuyManager.instance.wasPaid);

        PlayerPrefs.SetInt("AdmobDisabled", 5);
        Load("MainMenu");
        Assert.False(LevelBuyManager.instance.wasPaid);

        // ClearPlayerPrefs removes the purchase key and logs a warning.
        LevelBuyManager.instance.ClearPlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("AdmobDisabled"));
        Assert.Contains("Warning: player prefs cleared", Engine.Log);
    }

    [Fact]
    public void RankGainsExperienceFillsTheBarAndKeepsItBetweenRuns()
    {
        Load("MainMenu");
        var window = GameObject.Find("RangWindow").transform;
        var bar = Find<Image>("RangBar");
        // The window starts at zero scale. Once isRangShow is set, the bar is still empty at 0.9 s
        // and full at 2.4 s, with 100 XP, the rang1 sprite and a Filling of 1 stored.
        Assert.Equal(Vector3.zero, window.localScale);

        RangChange.isRangShow = true;
        Engine.Wait(0.9f);
        Assert.Equal(0f, bar.fillAmount);
        Engine.Wait(1.5f);
        Assert.Equal(Vector3.one, window.localScale);
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal(100, PlayerPrefs.GetInt("RangXP"));
        Assert.Equal("rang1", Find<Image>("RangMain").sprite.name);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Filling"));

        // A later menu load restores the bar from the stored Filling and stores a SizeFilling of
        // 1.
        PlayerPrefs.SetFloat("Filling", 0.3f);
        Load("MainMenu");
        Assert.Equal(0.3f, Find<Image>("RangBar").fillAmount, 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("SizeFilling"));
    }

    [Theory]
    [InlineData(150, "rang1", 1f)]
    [InlineData(250, null, 0f)]
    public void RankSpriteAndFillStepFollowTheExperienceBands(int xp, string sprite, float nextFill)
    {
        // 150 XP still shows rang1 with a fill step of 1, while 250 XP shows no rank sprite and a
        // step of 0.
        PlayerPrefs.SetInt("RangXP", xp);
        Load("MainMenu");
        Assert.Equal(sprite, Find<Image>("RangMain").sprite?.name);
        Assert.Equal(nextFill, PlayerPrefs.GetFloat("SizeFilling"), 3);
    }
}
