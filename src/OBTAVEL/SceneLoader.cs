using System;
using System.Diagnostics;
using OBTAVEL.SceneManagement;
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace OBTAVEL 
{
  public class SceneLoader : SceneLoaderBase
  {
    public delegate void OnSceneLoadedDelegate (Scenes from, Scenes to);
    
    /// <summary> Switch to another scene </summary>
    /// <param name="target_scene"> Scene where we going </param>
    /// <param name="transition_type"> Transition animation </param>
    /// <param name="fade_duration"> Time to show transition animation </param>
    /// <param name="scene_load_mode"></param>
    /// <returns> Handle for transition animation </returns>
    public static TransitionHandler SwitchToScene(Scenes target_scene, TransitionMethod transition_type = TransitionMethod.Fade, float fade_duration = -1, LoadSceneMode scene_load_mode = LoadSceneMode.Single)
    {
      // None names no real scene, so the switch is refused and callers get null instead of a
      // handle.
      if (target_scene == Scenes.None)
        {
          UnityEngine.Debug.LogError("SceneLoader: Switch to None scene is impossible!");
          return null;
        }
      // Scenes are loaded by name, so each Scenes member's ToString must match a scene name in the
      // build.
      return SceneLoaderBase.SwitchToScene(target_scene.ToString(), transition_type, fade_duration, scene_load_mode);
    }

    /// <summary>
    ///  Run transition animation 
    ///  Wait until animation is done and execute action `on_screen_obscured`
    ///  Set `show_ads=false` to disable admob full screen ads
    /// </summary>
    public static TransitionHandler SimulateTransition(Action on_screen_obscured, bool show_ads = true, float override_duration = -1)
    {
      // Passing null instead of the interstitial callback is how show_ads=false suppresses the
      // full-screen ad.
      return SceneLoaderBase.SimulateTransition(on_screen_obscured, show_ads ? (Action)ManagerGoogle.ShowInterstitial : null, override_duration);
    }

    /// <summary>
    /// Override Banner state for next scene
    /// </summary>
    public static void OverrideBannerSettings (bool? visible = null, AdPosition pos = AdPosition.NONE, AdSize size = null)
    {
      // With no banner receiver registered, the override is dropped without any error.
      var admob_banner = ServiceFade.FindReceiver<SmallBannerAdLifecycle>();
      if (admob_banner != null)
        admob_banner.OverrideSettings(visible, pos, size);
    }
    
    /// <summary>
    /// Override Native Banner state for next scene
    /// </summary>
    public static void OverrideNativeSettings (bool? visible = null, AdPosition pos = AdPosition.NONE, AdSize size = null)
    {
      var admob_banner = ServiceFade.FindReceiver<NativeBannerAdLifecycle>();
      if (admob_banner != null)
        admob_banner.OverrideSettings(visible, pos, size);
    }

    /// <summary>
    /// A name that does not parse to a Scenes member comes back as Scenes.None.
    /// </summary>
    public static Scenes GetCurrentScene() { return SceneLoaderBase.GetCurrentSceneName().ToEnum(Scenes.None); }
    public static Scenes GetTargetScene() { return SceneLoaderBase.GetTargetSceneName().ToEnum(Scenes.None); }
    public static void SetTargetScene(Scenes scene) { SceneLoaderBase.SetTargetScene(scene.ToString()); }

    /// <summary> Triggered when scene become loaded. </summary>
    [Obsolete("Better use SceneManager.activeSceneChanged event instead")]
    public static event OnSceneLoadedDelegate OnSceneLoaded
    {
      add
      {
        // Before the first subscribe, we need to handle event itself.
        if (onSceneLoaded == null)
          SceneManager.activeSceneChanged += SceneLoadedReady;
        // Subscribers pile up in one multicast delegate, but the SceneManager hook is attached
        // only once.
        onSceneLoaded += value;
      }
      remove
      {
        onSceneLoaded -= value;
        // When there is no subscribers, we should remove event
        if (onSceneLoaded == null)
          SceneManager.activeSceneChanged -= SceneLoadedReady;
      }
    }
    [Obsolete("Better use SceneManager.activeSceneChanged event instead")]
    static void SceneLoadedReady (Scene last, Scene next)
    {
      // A scene outside the enum reaches subscribers as Scenes.None.
      if (onSceneLoaded != null)
        onSceneLoaded(last.name.ToEnum(Scenes.None), next.name.ToEnum(Scenes.None));
    }
    /// <summary>
    /// Null means no subscribers; the add and remove accessors rely on that to attach and detach
    /// the SceneManager hook.
    /// </summary>
    static OnSceneLoadedDelegate onSceneLoaded;
  }
}
