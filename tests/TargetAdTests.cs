/*
 * Checks the house interstitial path: the Unity-side handler that the Java adapter calls into, the
 * dummy adapter's callbacks, HTML code decoding and server param parsing. TargetAdManager hands
 * out an integer id for each loaded interstitial, and show and destroy look it up by that id, so
 * the ids used depend on the load order within a test. StartTests runs the program's entry point
 * with the console swapped out.
 */
using System.IO;
using OBTAVEL.ADS.TargetAd;
using OBTAVEL.ADS.TargetAd.Android;
using UnityEngine;
using Xunit;
using DummyAdapter = OBTAVEL.ADS.TargetAd.Dummy.InterstitialAdapter;

public class TargetAdTests : EngineTest
{
    [Fact]
    public void JavaAdapterIsToldEachStepOfItsHouseInterstitial()
    {
        Engine.Step();
        // Start-up registers the handler class with the native adapter class; the engine records
        // each Java call as text.
        Assert.Contains(InterstitialAdapter.nativeClass + ".setHandler(" + typeof(UnityInterstitialHandler).FullName + ")", Engine.JavaCalls);
        var handler = new UnityInterstitialHandler();
        // This dummy load takes an id first, so the two Java loads below get first+1 and first+2.
        int first = TargetAdManager.LoadInterstitial(new AdapterHandler(new DummyAdapter(), new ServerParams()));
        var (adapter, other) = (new AndroidJavaObject("java.Adapter"), new AndroidJavaObject("java.Other"));
        // Cleared so the index checks below count only calls made by the following steps.
        Engine.JavaCalls.Clear();

        // Each load reports loaded back to its own Java object, with or without params.
        handler.Invoke("LoadInterstitial", new object[] { adapter, "{\"delay\": 2}" });
        handler.Invoke("LoadInterstitial", new object[] { other, "" });
        Assert.Equal(new[] { "java.Adapter.onInterAdLoaded()", "java.Other.onInterAdLoaded()" }, Engine.JavaCalls);

        // Showing first+1 opens java.Adapter's ad. With delay 2 in its params, the close button is
        // still absent at 1.5 s and present by 2.1 s.
        handler.Invoke("ShowInterstitial", new object[] { first + 1 });
        Assert.Equal("java.Adapter.onInterAdOpened()", Engine.JavaCalls[2]);
        Engine.Wait(1.5f);
        Assert.Null(GameObject.Find("Close Ad"));
        Engine.Wait(0.6f);
        Engine.Click("Close Ad");
        Assert.Null(GameObject.Find("HouseAd"));
        // Closing and then destroying reports closed and dispose to that adapter; destroying
        // first+2 disposes the other one.
        handler.Invoke("Destroy", new object[] { first + 1 });
        Assert.Equal(new[] { "java.Adapter.onInterAdClosed()", "java.Adapter.dispose()" }, Engine.JavaCalls.GetRange(3, 2));
        handler.Invoke("Destroy", new object[] { first + 2 });
        Assert.Equal("java.Other.dispose()", Engine.JavaCalls[5]);
    }

    [Fact]
    public void DummyAdapterRaisesTheActionsThatAreSet()
    {
        string steps = "";
        var adapter = new DummyAdapter { OnLoaded = () => steps += "loaded ", OnOpen = () => steps += "open ", OnClick = () => steps += "click " };
        // A delay of 0 lets the close button appear after a single step.
        int id = TargetAdManager.LoadInterstitial(new AdapterHandler(adapter, TargetAdManager.ParseServerParams("{\"delay\": 0}")));
        TargetAdManager.ShowInterstitial(id);
        Engine.Step();
        Engine.Click("House Ad");
        // Only actions that are set fire: OnClosed is set just before its click, and the
        // failed-to-load call has no action, so it adds nothing.
        adapter.OnClosed = () => steps += "closed";
        Engine.Click("Close Ad");
        adapter.OnInterAdFailedToLoad(3);
        TargetAdManager.Destroy(id);
        Assert.Equal("loaded open click closed", steps);
    }

    [Fact]
    public void AppContentUnencodesHtmlCodesAndKeepsBadOnes()
    {
        // Decimal and hex codes are replaced as the expected strings show, while a code without
        // its closing semicolon is left as written.
        Assert.Equal("AB C", FTPAppContent.UnencodeHtml("A&#38;B&#x20; C"));
        Assert.Equal("AB&#38 C", FTPAppContent.UnencodeHtml("A&#1;B&#38 C"));
    }

    [Fact]
    public void BadServerParamsGiveTheDefaultsAndAnUnknownModelIsIgnored()
    {
        // Truncated JSON falls back to a delay of 5 and logs an error; a literal null also gives
        // the defaults.
        var parsed = TargetAdManager.ParseServerParams("{\"delay\": \"soon\"");
        Assert.Equal(5, parsed.delay);
        Assert.Contains(Engine.Log, line => line.StartsWith("Error: TargetAdManager: bad server params"));
        Assert.Equal("main", TargetAdManager.ParseServerParams("{\"group\": \"main\"}").group);
        Assert.Equal(5, TargetAdManager.ParseServerParams("null").delay);

        // Unknown ids are ignored, and no house ad appears.
        TargetAdManager.ShowInterstitial(-1);
        TargetAdManager.Destroy(-1);
        Assert.Null(GameObject.Find("HouseAd"));
    }
}

/// <summary>
/// Not an EngineTest, so it resets the engine with its own prefs file and deletes that file itself.
/// </summary>
public class StartTests
{
    [Fact]
    public void TheStartLoadsTheMainMenu()
    {
        var prefs = Path.Combine(Path.GetTempPath(), "prefs-start.json");
        Engine.Reset(prefs);
        // The console is swapped so Main reads an empty script, and restored in finally even if
        // Main throws.
        var (input, output) = (System.Console.In, System.Console.Out);
        System.Console.SetIn(new StringReader(""));
        System.Console.SetOut(new StringWriter());
        try { Program.Main(new string[0]); }
        finally { System.Console.SetIn(input); System.Console.SetOut(output); File.Delete(prefs); }
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
