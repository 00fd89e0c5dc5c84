using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine stand-in afresh, with the example's scenes and PlayerPrefs of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected EngineTest()
    {
        Engine.Reset(prefs);
        GameScenes.Register();
    }

    public virtual void Dispose() => File.Delete(prefs);

    /// <summary>Loads the scene and runs its first two frames.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Runs the call with some ads provider settings changed, then puts them back.</summary>
    protected static void WithProviderSettings(Action call, params (int index, string value)[] changes)
    {
        var providers = OBTAVEL.OBTAVELSettings.settings.ads_provider_settings;
        var saved = Array.ConvertAll(providers, p => p.value);
        try
        {
            foreach (var (index, value) in changes) providers[index].value = value;
            call();
        }
        finally
        {
            for (int i = 0; i < saved.Length; i++) providers[i].value = saved[i];
            OBTAVEL.ADS.AdsSettings.Init();
        }
    }

    /// <summary>The device's events, one a line, as the example reads them; returns what 'show' printed.</summary>
    protected static string Play(params string[] lines)
    {
        var output = new StringWriter();
        Engine.Run(new StringReader(string.Join("\n", lines)), output);
        return output.ToString();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
