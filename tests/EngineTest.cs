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
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected EngineTest()
    {
        Engine.Reset(prefs);
        GameScenes.Register();
    }

    public virtual void Dispose() => File.Delete(prefs);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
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
