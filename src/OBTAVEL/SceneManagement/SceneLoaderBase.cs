/*
 * Both transitions run as coroutines on ServiceFade, whose object survives scene loads, and each
 * waits for the cover's fade before going on. A switch covers the screen, shows the loading text,
 * loads the scene, tells the receivers and asks for an interstitial before uncovering; a simulated
 * one calls its two actions while covered. The returned handler turns done only after the final
 * fade.
 */
using System;
using System.Collections;
using OBTAVEL.ADS;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.SceneManagement
{
	/// <summary>
	/// Scene switches behind a fade: the screen darkens, the scene loads, the transition receivers
	/// act, an interstitial may show, and the screen clears again.
	/// </summary>
	public class SceneLoaderBase
	{
		public const float defaultFadeDuration = 0.5f;
		public static string first_scene = Scenes.MainMenu.ToString();

		/// <summary>
		/// Set when a switch begins, so during the fade it names the destination, not the current
		/// scene.
		/// </summary>
		static string target_scene;

		public static TransitionHandler SwitchToScene(string scene_name, TransitionMethod transition_type, float fade_duration = -1, LoadSceneMode scene_load_mode = LoadSceneMode.Single)
		{
			target_scene = scene_name;
			var handler = new TransitionHandler();
			ServiceFade.Run(Switch(scene_name, Duration(fade_duration), scene_load_mode, handler));
			return handler;
		}

		public static TransitionHandler SimulateTransition(Action on_screen_obscured, Action show_ad, float override_duration)
		{
			var handler = new TransitionHandler();
			ServiceFade.Run(Simulate(on_screen_obscured, show_ad, Duration(override_duration), handler));
			return handler;
		}

		static float Duration(float duration)
		{
			// Negative means default: -1 gives 0.5; 0 stays 0, which ServiceFade applies at once.
			return duration < 0 ? defaultFadeDuration : duration;
		}

		static IEnumerator FadeTo(float alpha, float duration)
		{
			bool done = false;
			ServiceFade.FadeScreen(alpha, duration, () => done = true);
			while (!done) yield return null;
		}

		static IEnumerator Switch(string scene_name, float duration, LoadSceneMode mode, TransitionHandler handler)
		{
			yield return FadeTo(1f, duration);
			ServiceFade.ShowLoadingUI();
			SceneManager.LoadScene(scene_name, mode);
			// LoadScene finishes on the next frame, so the receivers are told after one frame.
			yield return null;
			ServiceFade.NotifySceneLoaded(scene_name);
			ManagerGoogle.ShowInterstitial();
			ServiceFade.HideLoadingUI();
			yield return FadeTo(0f, duration);
			handler.IsDone = true;
		}

		static IEnumerator Simulate(Action on_screen_obscured, Action show_ad, float duration, TransitionHandler handler)
		{
			yield return FadeTo(1f, duration);
			if (on_screen_obscured != null) on_screen_obscured();
			if (show_ad != null) show_ad();
			yield return FadeTo(0f, duration);
			handler.IsDone = true;
		}

		public static string GetCurrentSceneName()
		{
			return SceneManager.GetActiveScene().name;
		}

		public static string GetTargetSceneName()
		{
			return target_scene;
		}

		public static void SetTargetScene(string scene_name)
		{
			target_scene = scene_name;
		}
	}
}
