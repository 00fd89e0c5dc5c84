/*
 * Exercises the ad code through the Engine, starting each test from the MainMenu scene and
 * counting closed interstitials through the static ManagerGoogle.OnInterstitialClosed event. Tests
 * drive the game with Play scripts of clicks and waits, or by stepping and waiting the Engine
 * directly. They then read state back through AdsInterop.manager, AdsManager, ManagerGoogle,
 * PlayerPrefs and the texts of the diagnostics window that HiddenInformation opens. Timing
 * matters: a 0.1 s wait is enough for a shown interstitial to close, transitions show theirs
 * within 1.1 s, and a provider used for an interstitial is ready again after two frames.
 */
using System;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Sdk = GoogleMobileAds.Api;
using AdType = OBTAVEL.ADS.Core.AdType;

public class AdsTests : EngineTest
{
    /// <summary>
    /// Closed interstitials since this test began, counted by Count through the static
    /// OnInterstitialClosed event.
    /// </summary>
    int interstitials;

    public AdsTests()
    {
        Load("MainMenu");
        // The event is static, so the handler must come off in Dispose; otherwise this instance
        // would keep counting during later tests.
        ManagerGoogle.OnInterstitialClosed += Count;
    }

    void Count() => interstitials++;

    public override void Dispose()
    {
        ManagerGoogle.OnInterstitialClosed -= Count;
        base.Dispose();
    }

    /// <summary>The diagnostics window's text of that row and column.</summary>
    static string Info(string row, int column = 0) => Find<RectTransform>(row).GetComponentsInChildren<Text>()[column].text;

    [Fact]
    public void ProvidersLoadTheirBannerAndInterstitialAndAnEmptyIdFailsWithItsError()
    {
        // Loading MainMenu in the constructor is enough for MidGoogleAds to hold both a banner and
        // an interstitial.
        Assert.True(AdsInterop.manager.IsAdLoaded(AdNetwork.MidGoogleAds, AdType.Banner));
        Assert.True(AdsInterop.manager.IsAdLoaded(AdNetwork.MidGoogleAds, AdType.Interstitial));

        // The action runs under the provider settings that WithProviderSettings applies for the
        // pair (2, "DEMO_VIDEO"). The reset reloads with the same prefs, and two frames let the
        // providers load, after which MidGoogleAds' banner has failed.
        WithProviderSettings(() =>
        {
            Engine.Reset(prefs);
            Engine.Step();
            Engine.Step();
        }, (2, "DEMO_VIDEO"));
        Assert.False(AdsInterop.manager.IsAdLoaded(AdNetwork.MidGoogleAds, AdType.Banner));
        Assert.Equal("No ad unit id", AdsInterop.manager.GetCurrentErrorMessage(AdNetwork.MidGoogleAds, AdType.Banner));
        Assert.Contains("Error: MidGoogleAds: No ad unit id", Engine.Log);
        // The failed provider is listed in red with its error in brackets.
        HiddenInformation.ShowWindow();
        Assert.Contains("<color=#ff0000ff>MidGoogleAds</color>[No ad unit id];", Find<Text>("Text").text);
    }

    [Fact]
    public void DiagnosticsWindowShowsAdsAndTheirStatus()
    {
        HiddenInformation.ShowWindow();
        var statusText = Find<Text>("Text");
        var status = statusText.text;
        // Ready providers show in green with their adapter in parentheses, and the Banner section
        // comes first.
        Assert.StartsWith("--- Banner ---\n<color=#008000ff>HighGoogleAds</color>(StandInAdapter); ", status);
        Assert.Contains("--- Rewarded ---\n<color=#008000ff>Mediation</color>(StandInAdapter); ", status);

        // Showing an interstitial closes the window (Scroll View is gone), yet the Text taken
        // before still reads the new status: the used provider turns red and MidGoogleAds stays
        // green.
        Play("click Show Interstitial");
        Assert.Null(GameObject.Find("Scroll View"));
        Assert.Contains("<color=#ff0000ff>HighGoogleAds</color>; <color=#008000ff>MidGoogleAds", statusText.text);
        // The interstitial has closed within 0.1 s, firing Count once.
        Play("wait 0.1");
        Assert.Equal(1, interstitials);
        Assert.Equal("Last Inter: HighGoogleAds( StandInAdapter)", Info("Last Ad Info", 1));

        // Home/Commercial reopens the window; this time HomeAds serves the interstitial.
        Play("click Home/Commercial", "click Show Interstitial", "wait 0.1");
        Assert.Equal(AdNetwork.HomeAds, AdsManager.GetLastInterNetwork());
        Play("click Home/Commercial", "click Show Rewarded", "wait 0.1");
        Assert.Equal("Last Rewarded: Success (StandInAdapter)", Info("Last rewarded Info"));
        // A second rewarded ad asked for without waiting is recorded as Fail.
        Play("click Home/Commercial", "click Show Rewarded");
        Assert.Equal("Last Rewarded: Fail (StandInAdapter)", Info("Last rewarded Info"));
    }

    [Fact]
    public void PurchaseToggleTurnsAdsOffAndItsCancelTurnsThemOn()
    {
        HiddenInformation.ShowWindow();
        Assert.Equal("ADS: True", Info("Last Ad Info"));
        // Turning disable_ads on hides a shown small banner and keeps Show Small from showing it
        // again.
        Play("click Show Small", "click disable_ads");
        Assert.False(ManagerGoogle.smallBanner.IsShown);
        Play("click Show Small");
        Assert.False(ManagerGoogle.smallBanner.IsShown);
        Assert.True(OBTAVEL.IAP.BillingManagerBase.IsProductPurchased("disable_ads"));
        // The purchase is also stored as AdmobDisabled = 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
        Assert.Equal("ADS: False", Info("Last Ad Info"));
        // With ads off, a transition and its Close end with the level marked as paid and no
        // interstitial shown.
        OBTAVEL.SceneLoader.SimulateTransition(null);
        Play("click Close", "wait 2");
        Assert.True(LevelBuyManager.instance.wasPaid);
        Assert.Equal(0, interstitials);

        HiddenInformation.ShowWindow();
        // The toggle is still on when the window reopens; clicking it cancels the purchase and
        // turns ads back on.
        Assert.True(Find<Toggle>("disable_ads").isOn);
        Play("click disable_ads");
        Assert.False(OBTAVEL.IAP.BillingManagerBase.IsProductPurchased("disable_ads"));
        Assert.True(ManagerGoogle.IsAdmobEnabled());
        Assert.Equal("ADS: True", Info("Last Ad Info"));
        Play("click Show Small");
        Assert.True(ManagerGoogle.smallBanner.IsShown);
    }

    [Fact]
    public void TransitionsShowOneInterstitialAnIntervalAndNoneWhileAdsAreOff()
    {
        // The first transition shows one interstitial within 1.1 s, and an immediate second
        // transition shows none.
        OBTAVEL.SceneLoader.SwitchToScene(Scenes.Treatment);
        Engine.Wait(1.1f);
        Assert.Equal(1, interstitials);
        OBTAVEL.SceneLoader.SimulateTransition(null);
        Engine.Wait(1.1f);
        Assert.Equal(1, interstitials);
        Assert.Equal(AdNetwork.HighGoogleAds, AdsManager.GetLastInterNetwork());

        // After a full interval, ResetLastInterstitialTime restarts the interval, so this
        // transition shows nothing either.
        Engine.Wait(ManagerGoogle.interstitialInterval);
        ManagerGoogle.ResetLastInterstitialTime();
        OBTAVEL.SceneLoader.SimulateTransition(null);
        Engine.Wait(1.1f);
        Assert.Equal(1, interstitials);

        Engine.Wait(ManagerGoogle.interstitialInterval);
        // Ads off blocks the transition's interstitial; once they are back on, SimulateTransition
        // with false shows none, and the next default call shows the second.
        ManagerGoogle.SetAdsEnabled(false);
        OBTAVEL.SceneLoader.SimulateTransition(null);
        Engine.Wait(1.1f);
        Assert.Equal(1, interstitials);
        ManagerGoogle.SetAdsEnabled(true);
        OBTAVEL.SceneLoader.SimulateTransition(null, false);
        Engine.Wait(1.1f);
        Assert.Equal(1, interstitials);
        OBTAVEL.SceneLoader.SimulateTransition(null);
        Engine.Wait(1.1f);
        Assert.Equal(2, interstitials);
    }

    [Fact]
    public void CommercialInterstitialsComeInTheSettingsOrderOfTheReadyProviders()
    {
        // ShowInterstitial(false) takes the ready providers in settings order, HighGoogleAds then
        // MidGoogleAds; the third call finds none ready and returns false.
        Assert.True(ManagerGoogle.ShowInterstitial(false));
        Assert.Equal(AdNetwork.HighGoogleAds, AdsManager.GetLastInterNetwork());
        Assert.True(ManagerGoogle.ShowInterstitial(false));
        Assert.Equal(AdNetwork.MidGoogleAds, AdsManager.GetLastInterNetwork());
        Assert.False(ManagerGoogle.ShowInterstitial(false));
        // Two frames later HighGoogleAds is ready again and serves first.
        Engine.Step();
        Engine.Step();
        Assert.True(ManagerGoogle.ShowInterstitial(false));
        Assert.Equal(AdNetwork.HighGoogleAds, AdsManager.GetLastInterNetwork());
    }

    [Fact]
    public void BannerOverridesApplyWhenTheNextSceneHasLoadedAndTheDiagnosticsWindowsAtOnce()
    {
        // Overrides wait for the next scene: no small banner exists before SwitchToScene, and 0.6
        // s later Слева and Справа give BottomLeft and BottomRight.
        OBTAVEL.SceneLoader.OverrideBannerSettings(true, AdPosition.Слева);
        OBTAVEL.SceneLoader.OverrideNativeSettings(true, AdPosition.Справа);
        Assert.Null(ManagerGoogle.smallBanner);
        OBTAVEL.SceneLoader.SwitchToScene(Scenes.Treatment);
        Engine.Wait(0.6f);
        Assert.True(ManagerGoogle.smallBanner.IsShown);
        Assert.Equal(Sdk.AdPosition.BottomLeft, ManagerGoogle.smallBanner.Position);
        Assert.Equal(Sdk.AdPosition.BottomRight, ManagerGoogle.nativeBanner.Position);

        // false hides the small banner, while null for the native banner keeps it shown and only
        // moves it, Снизу giving Bottom.
        OBTAVEL.SceneLoader.OverrideBannerSettings(false);
        OBTAVEL.SceneLoader.OverrideNativeSettings(null, AdPosition.Снизу);
        OBTAVEL.SceneLoader.SwitchToScene(Scenes.MainMenu);
        Engine.Wait(0.6f);
        Assert.False(ManagerGoogle.smallBanner.IsShown);
        Assert.True(ManagerGoogle.nativeBanner.IsShown);
        Assert.Equal(Sdk.AdPosition.Bottom, ManagerGoogle.nativeBanner.Position);

        // The access window hides the native banner at once, without a scene load.
        HiddenInformation.ShowAccessWindow();
        Assert.False(ManagerGoogle.nativeBanner.IsShown);
    }

    [Fact]
    public void ReadFromStringReadsIntoItsTargetOnlyWhatParses()
    {
        float f = 1;
        bool b = false;
        int i = 1;
        // Each call parses its string into the value it extends; a string that fails to parse ("x"
        // for the float, "" for the bool, "4.2" for the int) leaves the value unchanged.
        f.ReadFromString("2.5");
        b.ReadFromString("true");
        i.ReadFromString("42");
        Assert.Equal((2.5f, true, 42), (f, b, i));
        f.ReadFromString("x");
        b.ReadFromString("");
        i.ReadFromString("4.2");
        Assert.Equal((2.5f, true, 42), (f, b, i));
    }
}
