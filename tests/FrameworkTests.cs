/*
 * Exercises the shared framework pieces the example is built on: the menu's music volume and
 * layout tweens, the scene loader's fade and its event, the hidden diagnostics window, the ads
 * keyword lookup, delayed calls and the audio groups. Every test inherits a fresh engine and its
 * own prefs file from EngineTest, so nothing carries over between tests except static state that a
 * test puts back itself. Some tests drive the example through Play's event lines, and others call
 * the framework directly and move time on with Engine.Wait or Engine.Step.
 */
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : EngineTest
{
    /// <summary>
    /// Alpha of the full-screen Fade image is how these tests read transition progress: 0 means the
    /// scene is visible and 1 means it is fully covered.
    /// </summary>
    static Color Cover => GameObject.Find("Fade").GetComponent<Image>().color;

    [Fact]
    public void MainMenuSetsTheMusicVolumeAndSwapsLayoutsOnUnscaledTime()
    {
        Load("MainMenu");
        AudioController.PlaySound("r-25", StreamGroup.MUSIC);
        // The menu load is expected to have set the music group to 0.4, so a MUSIC sound played
        // afterwards comes out at that volume, compared to three decimals.
        Assert.Equal(0.4f, GameObject.Find("AudioController").GetComponent<AudioSource>().volume, 3);

        // With timeScale at 0 the layout swap must still complete, which shows the tweens run on
        // unscaled time: after 1.1 s BtnPlay is pushed down to y -500 and the ads panel has moved
        // to x -300.
        Time.timeScale = 0;
        Play("click BtnSettings", "wait 1.1");
        Assert.Equal(new Vector2(0, -500), Find<RectTransform>("BtnPlay").anchoredPosition);
        Assert.Equal(new Vector2(-300, 50), Find<RectTransform>("PanelADS").anchoredPosition);
        // A second click reverses the swap. At 0.5 s the settings panel is only checked to be
        // within 74 units of y 0, and after 0.6 s more (1.1 s in all) BtnPlay and the language
        // panel are back at their menu positions.
        Play("click BtnSettings", "wait 0.5");
        Assert.InRange(Find<RectTransform>("PanelSettings").anchoredPosition.y, -74f, 74f);
        Play("wait 0.6");
        Assert.Equal(new Vector2(0, -300), Find<RectTransform>("BtnPlay").anchoredPosition);
        Assert.Equal(new Vector2(-75, -200), Find<RectTransform>("PanelLanguage").anchoredPosition);
    }

    [Fact]
    public void SceneLoaderFadesOutLoadsAndFadesInAndTellsTheScenesByName()
    {
        Load("MainMenu");
        var heard = new List<(Scenes, Scenes)>();
        // The listener is kept in a variable so it can be removed again below; the event belongs
        // to the type, so a handler left attached would outlive this test.
        SceneLoader.OnSceneLoadedDelegate listener = (from, to) => heard.Add((from, to));
        SceneLoader.OnSceneLoaded += listener;

        // A switch to None gives no handler and only logs an error; no fade starts.
        Assert.Null(SceneLoader.SwitchToScene(Scenes.None));
        Assert.Contains("Error: SceneLoader: Switch to None scene is impossible!", Engine.Log);

        // Timeline the assertions trace: at 0.25 s the cover is half opaque (0.3 to 0.7) and
        // MainMenu is still current; by 0.55 s Treatment is current under an almost full cover but
        // the handler is not done; by 1.15 s the cover is back to 0 and the handler reports done.
        var handler = SceneLoader.SwitchToScene(Scenes.Treatment);
        Assert.Equal(Scenes.Treatment, SceneLoader.GetTargetScene());
        Engine.Wait(0.25f);
        Assert.InRange(Cover.a, 0.3f, 0.7f);
        Assert.Equal(Scenes.MainMenu, SceneLoader.GetCurrentScene());
        Engine.Wait(0.3f);
        Assert.Equal(Scenes.Treatment, SceneLoader.GetCurrentScene());
        Assert.InRange(Cover.a, 0.9f, 1f);
        Assert.False(handler.IsDone);
        Engine.Wait(0.6f);
        Assert.True(handler.IsDone);
        Assert.Equal(0f, Cover.a);
        // Removing the listener before the check pins the result to exactly one (from, to) pair
        // for one switch.
        SceneLoader.OnSceneLoaded -= listener;
        Assert.Equal(new[] { (Scenes.MainMenu, Scenes.Treatment) }, heard);

        bool obscured = false;
        // The callback records whether alpha was exactly 1 at the moment it ran; 0.5 s is enough
        // for it to run, and the current scene stays Treatment.
        SceneLoader.SimulateTransition(() => obscured = Cover.a == 1f, false, 0.2f);
        Engine.Wait(0.5f);
        Assert.True(obscured);
        Assert.Equal(Scenes.Treatment, SceneLoader.GetCurrentScene());
    }

    [Fact]
    public void HiddenInformationOpensBehindItsClicksAndPinAndShowsTheDiagnostics()
    {
        Load("MainMenu");
        // Seven quick clicks, an 8.1 s pause, then one more: the pause breaks the run, so the
        // window stays closed, and seven further quick clicks then open it.
        Play("click Logo", "click Logo", "click Logo", "click Logo", "click Logo", "click Logo", "click Logo", "wait 8.1", "click Logo");
        Assert.Null(GameObject.Find("AccessWindow"));
        for (int i = 0; i < 7; i++) Play("click Logo");
        Assert.NotNull(GameObject.Find("AccessWindow"));
        // The access window lives in the HiddenInfo scene, which the loader now reports as
        // current.
        Assert.Equal("HiddenInfo", SceneLoaderBase.GetCurrentSceneName());

        // A wrong code plus Enter keeps the info hidden; the right code opens it on typing alone,
        // with no Enter, and removes the access window.
        Play("type InputField 1234", "click Enter");
        Assert.Null(GameObject.Find("HiddenInfo"));
        Play("type InputField 1606");
        Assert.Null(GameObject.Find("AccessWindow"));
        // All Text children of the HiddenInfo panel are joined with newlines so one Contains can
        // check the version lines together.
        var texts = string.Join("\n", System.Array.ConvertAll(GameObject.Find("HiddenInfo").GetComponent<RectTransform>().GetComponentsInChildren<Text>(), t => t.text));
        Assert.Contains("Game v: <b>1.0</b>\ngame\nUnity v: <b>stand-in</b> Prototype v: <b>5.1.1</b>", texts);
        // The input field holds one resolved line per setting, starting with the analytics id and
        // then the ads keywords.
        var bundle = Find<InputField>("InputField").text;
        Assert.StartsWith("Analytics ID: UA-000000-1\nHIGHGAD_BANNER_ID: DEMO\n", bundle);
        Assert.Contains("MEDIATION_REWARDED_ID: DEMO", bundle);

        // One click on each diagnostics button: rating opens a single store URL, the music group
        // ends up muted, and the last two set the unlocked-progress and experimental flags.
        Play("click Rate app", "click Enable Music", "click Unlock progress", "click Experimental mode");
        Assert.Equal(new[] { "market://details?id=com.example.game" }, Engine.OpenedUrls);
        Assert.True(AudioController.GetGroup(StreamGroup.MUSIC).IsMuted());
        Assert.True(OBTAVELSettings.isUnlockedProgress);
        Assert.True(OBTAVELSettings.settings.experimental_logic);
        // The two flags are toggled back before closing; Close plus 1.2 s goes through the loader
        // back to MainMenu with its menu buttons present.
        Play("click Experimental mode", "click Unlock progress", "click Close", "wait 1.2");
        Assert.Equal("MainMenu", SceneLoaderBase.GetCurrentSceneName());
        Assert.NotNull(GameObject.Find("BtnPlay"));
    }

    [Fact]
    public void AdsSettingsResolveTheKeywordsByParamTypeAndKeepTheProvidersOrder()
    {
        // A single step runs before the lookup, so the engine's start-up has run before the
        // keywords are resolved.
        Engine.Step();
        // Six keywords in, five out: UNKNOWN has no provider entry, so it is logged and left out
        // of the dictionary instead of being added with an empty value.
        var settings = AdsSettings.GetSettings(new[] { "HIGHGAD_BANNER_ID", "MIDGAD_INTERSTITIAL_ID", "HOMEADS_BANNER_ID", "MEDIATION_NATIVE_ID", "MEDIATION_REWARDED_ID", "UNKNOWN" });
        Assert.Equal("ca-app-pub-3940256099942544/6300978111", settings["HIGHGAD_BANNER_ID"]);
        Assert.Equal("ca-app-pub-3940256099942544/8691691433", settings["MIDGAD_INTERSTITIAL_ID"]);
        Assert.Equal("YOUR_HOME_BANNER_AD_UNIT_ID", settings["HOMEADS_BANNER_ID"]);
        Assert.Equal("ca-app-pub-3940256099942544/1044960115", settings["MEDIATION_NATIVE_ID"]);
        Assert.Equal("ca-app-pub-3940256099942544/5224354917", settings["MEDIATION_REWARDED_ID"]);
        Assert.Equal(5, settings.Count);
        Assert.Contains("AdsSettings: no settings found for param UNKNOWN", Engine.Log);
        // GetProvidersList is expected in this fixed order, one entry per network.
        Assert.Equal(new[] { AdNetwork.HighGoogleAds, AdNetwork.MidGoogleAds, AdNetwork.HomeAds, AdNetwork.Mediation }, AdsSettings.GetProvidersList());
    }

    [Fact]
    public void KeywordsThatResolveToNothingForTheirTypeAreLeftOut()
    {
        // Provider entries 0, 6 and 7 are changed for this call only; WithProviderSettings writes
        // the saved values back and re-runs Init, so later tests see the original table.
        WithProviderSettings(() =>
        {
            // Init is called again so the changed values are the ones resolved.
            AdsSettings.Init();
            // With the changed values, the banner and native keywords resolve to nothing usable
            // for their type and are dropped, while the rewarded keyword takes the custom string
            // unchanged.
            var settings = AdsSettings.GetSettings(new[] { "HIGHGAD_BANNER_ID", "MEDIATION_NATIVE_ID", "MEDIATION_REWARDED_ID" });
            Assert.Equal(new[] { "MEDIATION_REWARDED_ID" }, settings.Keys);
            Assert.Equal("YOUR_OWN_ID", settings["MEDIATION_REWARDED_ID"]);
        }, (0, "DEMO_VIDEO"), (6, "HOME"), (7, "YOUR_OWN_ID"));
    }

    /// <summary>
    /// Minimal behaviour whose call count shows how many times a delayed call has fired.
    /// </summary>
    class Counter : MonoBehaviour
    {
        public int calls;
        public void Count() => calls++;
    }

    [Fact]
    public void DelayedCallsRunAfterTheirDelayUnlessTheBehaviourCancelsThem()
    {
        var counter = new GameObject("counter").AddComponent<Counter>();
        // One-shot call with a 0.5 s delay: one call by 0.6 s.
        DelayedCallHandler.Invoke(counter, counter.Count, 0.5f, false, false);
        Engine.Wait(0.6f);
        Assert.Equal(1, counter.calls);

        // Repeating every 0.5 s: 1.1 s brings calls at 0.5 and 1.0, taking the count from 1 to 3,
        // and CancelInvoke on the behaviour stops the repeat, so another second adds nothing.
        DelayedCallHandler.Invoke(counter, counter.Count, 0.5f, true, false);
        Engine.Wait(1.1f);
        Assert.Equal(3, counter.calls);
        counter.CancelInvoke();
        Engine.Wait(1f);
        Assert.Equal(3, counter.calls);

        // Two one-shot calls are queued, the second with its last flag set; only one of them
        // lands, taking the count from 3 to 4.
        DelayedCallHandler.Invoke(counter, counter.Count, 0.5f, false, false);
        DelayedCallHandler.Invoke(counter, counter.Count, 0.5f, false, true);
        Engine.Wait(0.6f);
        Assert.Equal(4, counter.calls);
    }

    [Fact]
    public void AudioGroupsPlayStopReleaseAndMuteTheirOwnSounds()
    {
        // After 1.1 s the plain spraying sound has finished while the voice started with true is
        // still playing; a name with no sound only logs a warning.
        AudioController.PlaySound("spraying");
        AudioController.PlayVoice("r-34", 0.5f, true);
        AudioController.PlaySound("missing");
        Assert.Contains("Warning: AudioController: no sound missing", Engine.Log);
        // Passing true also stores the volume in PlayerPrefs under MusicVolume.
        AudioControllerBase.SetMusicVolume(0.25f, true);
        Engine.Wait(1.1f);
        Assert.False(AudioController.IsSoundPlaying("spraying"));
        Assert.True(AudioController.IsSoundPlaying("r-34"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));

        // Muting the VOICE group reaches a sound already in it (r-34 keeps its 0.5 volume but is
        // muted), while a new FX sound stays unmuted.
        AudioController.GetGroup(StreamGroup.VOICE).Mute(true);
        AudioController.PlaySound("toothbrush", StreamGroup.FX, 1, true);
        var voice = AudioController.GetGroup(StreamGroup.VOICE).Find("r-34");
        Assert.Equal((0.5f, true), (voice.volume, voice.mute));
        Assert.False(AudioController.GetGroup(StreamGroup.FX).Find("toothbrush").mute);
        // Release stops only the VOICE group's sounds; the FX loop plays on until it is stopped by
        // name.
        AudioController.Release(StreamGroup.VOICE);
        Assert.False(AudioController.IsSoundPlaying("r-34"));
        Assert.True(AudioController.IsSoundPlaying("toothbrush"));
        AudioController.StopSound("toothbrush");
        Assert.False(AudioController.IsSoundPlaying("toothbrush"));
    }
}
