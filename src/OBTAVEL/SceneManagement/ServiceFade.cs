using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
	/// <summary>
	/// The screen cover of the transitions, with its loading text, on an overlay that survives scene
	/// loads. It also keeps the transition receivers and runs the framework's coroutines.
	/// </summary>
	public class ServiceFade : MonoBehaviour
	{
		static ServiceFade instance;
		static readonly List<ITransitionReceiver> receivers = new List<ITransitionReceiver>();

		Image cover;
		GameObject loadingUI;
		Coroutine fade;

		static ServiceFade Instance
		{
			get
			{
				if (instance == null)
				{
					RectTransform root;
					CanvasConstructor.CreateCanvas("ServiceFade", RenderMode.ScreenSpaceOverlay, out root).sortingOrder = 1000;
					DontDestroyOnLoad(root.gameObject);
					instance = root.gameObject.AddComponent<ServiceFade>();
					var screen = new CanvasConstructor("Fade", root);
					instance.cover = screen.baseObject.AddComponent<Image>();
					instance.cover.color = Color.clear;
					Text loading = screen.AddText(screen.baseTran, Vector2.zero, Vector2.one, 0f);
					loading.text = "Loading...";
					instance.loadingUI = loading.gameObject;
					instance.loadingUI.SetActive(false);
				}
				return instance;
			}
		}

		public static Coroutine Run(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}

		/// <summary>
		/// Brings the cover's alpha to the value over the duration in unscaled time, then calls
		/// onDone; a new fade stops the running one.
		/// </summary>
		public static void FadeScreen(float alpha, float duration, Action onDone)
		{
			ServiceFade service = Instance;
			if (service.fade != null) service.StopCoroutine(service.fade);
			service.fade = null;
			if (duration <= 0)
			{
				service.SetAlpha(alpha);
				if (onDone != null) onDone();
				return;
			}
			service.fade = service.StartCoroutine(service.Fade(alpha, duration, onDone));
		}

		IEnumerator Fade(float alpha, float duration, Action onDone)
		{
			float from = cover.color.a;
			for (float t = 0; t < duration; t += Time.unscaledDeltaTime)
			{
				SetAlpha(from + (alpha - from) * t / duration);
				yield return null;
			}
			SetAlpha(alpha);
			fade = null;
			if (onDone != null) onDone();
		}

		void SetAlpha(float alpha)
		{
			cover.color = new Color(0f, 0f, 0f, alpha);
		}

		public static void ShowLoadingUI()
		{
			Instance.loadingUI.SetActive(true);
		}

		public static void HideLoadingUI()
		{
			Instance.loadingUI.SetActive(false);
		}

		public static void AddReceiver(ITransitionReceiver receiver)
		{
			receivers.Add(receiver);
		}

		public static T FindReceiver<T>() where T : class, ITransitionReceiver
		{
			foreach (var receiver in receivers)
			{
				T found = receiver as T;
				if (found != null) return found;
			}
			return null;
		}

		internal static void NotifySceneLoaded(string scene)
		{
			foreach (var receiver in receivers.ToArray())
				receiver.OnSceneLoaded(scene);
		}
	}
}
