using System;
using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using OBTAVEL.ADS.TargetAd.Android;
using OBTAVEL.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine;
using SdkPosition = GoogleMobileAds.Api.AdPosition;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// The ads of the game: the providers in the settings' order, the mediation network's native
	/// banner and rewarded video, and whether ads are on at all.
	/// </summary>
	public static class ManagerGoogle
	{
		public const float interstitialInterval = 30f;
		const string adsDisabledKey = "AdmobDisabled";
		const string native_param = "MEDIATION_NATIVE_ID";
		const string rewarded_param = "MEDIATION_REWARDED_ID";

		static List<GoogleAdsProvider> providers = new List<GoogleAdsProvider>();
		internal static BannerView smallBanner;
		internal static BannerView nativeBanner;
		static RewardedAd rewarded;
		static float lastInterstitialTime = float.NegativeInfinity;

		public static event Action<bool> OnAdsEnabled;
		public static event Action OnInterstitialClosed;
		public static event Action OnRewardedClosed;

		[RuntimeInitializeOnLoadMethod]
		static void StartAds()
		{
			AdsSettings.Init();
			AdsInterop.manager = new AdsInteropManager();
			AdEventsListener.Clear();
			providers = new List<GoogleAdsProvider>();
			smallBanner = nativeBanner = null;
			rewarded = null;
			lastInterstitialTime = float.NegativeInfinity;

			foreach (AdNetwork network in AdsSettings.GetProvidersList())
			{
				GoogleAdsProvider provider = CreateProvider(network);
				if (provider != null)
				{
					providers.Add(provider);
					provider.Init();
				}
				else if (network == AdNetwork.Mediation)
				{
					StartMediation();
				}
			}

			if (ServiceFade.FindReceiver<SmallBannerAdLifecycle>() == null)
				ServiceFade.AddReceiver(new SmallBannerAdLifecycle());
			if (ServiceFade.FindReceiver<NativeBannerAdLifecycle>() == null)
				ServiceFade.AddReceiver(new NativeBannerAdLifecycle());

			if (Application.platform == RuntimePlatform.Android)
				InterstitialAdapter.SetHandler(new UnityInterstitialHandler());
		}

		static GoogleAdsProvider CreateProvider(AdNetwork network)
		{
			switch (network)
			{
				case AdNetwork.HighGoogleAds: return new HighGoogleAdsProvider();
				case AdNetwork.MidGoogleAds: return new MidGoogleAdsProvider();
				case AdNetwork.HomeAds: return new HomeAdsProvider();
			}
			return null;
		}

		static void StartMediation()
		{
			Dictionary<string, string> ids = AdsSettings.GetSettings(new[] { native_param, rewarded_param });
			string nativeId, rewardedId;
			ids.TryGetValue(native_param, out nativeId);
			ids.TryGetValue(rewarded_param, out rewardedId);

			AdSize size = AdSize.Native_banner_minimal_320x80;
			nativeBanner = new BannerView(nativeId, size.width, size.height, SdkPosition.Bottom);
			AdsInterop.manager.Track(AdNetwork.Mediation, Core.AdType.Banner, nativeBanner);
			nativeBanner.LoadAd();

			rewarded = new RewardedAd(rewardedId);
			AdsInterop.manager.Track(AdNetwork.Mediation, Core.AdType.Rewarded, rewarded);
			rewarded.OnAdClosed += () =>
			{
				rewarded.LoadAd();
				if (OnRewardedClosed != null) OnRewardedClosed();
			};
			rewarded.LoadAd();
		}

		public static bool IsAdmobEnabled()
		{
			return PlayerPrefs.GetInt(adsDisabledKey, 0) != 1;
		}

		/// <summary>
		/// Turns the ads off for good (a purchase), hiding the banners, or on again, and tells
		/// OnAdsEnabled.
		/// </summary>
		public static void SetAdsEnabled(bool enabled)
		{
			PlayerPrefs.SetInt(adsDisabledKey, enabled ? 0 : 1);
			NextFrameCall.SavePrefs();
			if (!enabled) { HideSmallBanner(); HideNativeBanner(); }
			if (OnAdsEnabled != null) OnAdsEnabled(enabled);
		}

		/// <summary>
		/// The scene loader's interstitial: none while ads are off, and at most one an interval.
		/// </summary>
		public static void ShowInterstitial()
		{
			if (!IsAdmobEnabled() || Time.realtimeSinceStartup - lastInterstitialTime < interstitialInterval)
				return;
			if (ShowInterstitial(false))
				lastInterstitialTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// The house ad, or the first commercial network's with one ready; false if none was shown.
		/// </summary>
		public static bool ShowInterstitial(bool home)
		{
			foreach (GoogleAdsProvider provider in providers)
			{
				if ((provider.GetNetworkType() == AdNetwork.HomeAds) == home && provider.IsInterstitialReady())
					return provider.ShowInterstitial();
			}
			return false;
		}

		public static void ResetLastInterstitialTime()
		{
			lastInterstitialTime = Time.realtimeSinceStartup;
		}

		internal static void InterstitialClosed()
		{
			if (OnInterstitialClosed != null) OnInterstitialClosed();
		}

		public static void ShowSmallBanner(bool home, AdPosition pos)
		{
			HideSmallBanner();
			if (!IsAdmobEnabled()) return;
			foreach (GoogleAdsProvider provider in providers)
			{
				BannerView banner = provider.GetBanner();
				if ((provider.GetNetworkType() == AdNetwork.HomeAds) == home && banner.IsLoaded)
				{
					smallBanner = banner;
					ShowBanner(banner, pos);
					return;
				}
			}
		}

		public static void HideSmallBanner()
		{
			if (smallBanner != null) smallBanner.Hide();
		}

		public static void RefreshSmallBanner(AdPosition pos, AdSize size)
		{
			if (smallBanner != null) MoveBanner(smallBanner, pos);
		}

		/// <summary>
		/// Native banners come from the mediation network only; there is no house native banner. No
		/// banner shows while ads are off.
		/// </summary>
		public static void ShowNativeBanner(bool home)
		{
			if (!home && nativeBanner != null && IsAdmobEnabled()) ShowBanner(nativeBanner, AdPosition.NONE);
		}

		public static void HideNativeBanner()
		{
			if (nativeBanner != null) nativeBanner.Hide();
		}

		public static void RefreshNativeBanner(AdPosition pos, AdSize size)
		{
			if (nativeBanner != null) MoveBanner(nativeBanner, pos);
		}

		static void ShowBanner(BannerView banner, AdPosition pos)
		{
			MoveBanner(banner, pos);
			banner.Show();
		}

		static void MoveBanner(BannerView banner, AdPosition pos)
		{
			switch (pos)
			{
				case AdPosition.Инструменты: banner.SetPosition(SdkPosition.Top); break;
				case AdPosition.Справа: banner.SetPosition(SdkPosition.BottomRight); break;
				case AdPosition.Снизу: banner.SetPosition(SdkPosition.Bottom); break;
				case AdPosition.Слева: banner.SetPosition(SdkPosition.BottomLeft); break;
			}
		}

		/// <summary>
		/// The mediation network's rewarded video: onSuccess once the reward is granted, onFail when
		/// none can be shown. Rewarded videos are asked for by the player, so forced shows them while
		/// ads are off too.
		/// </summary>
		public static bool TryShowRewardedVideoAd(Action onSuccess, Action onFail, bool home, bool forced)
		{
			if (home || rewarded == null || (!forced && !IsAdmobEnabled()) || !rewarded.Show(onSuccess))
			{
				if (onFail != null) onFail();
				return false;
			}
			return true;
		}
	}
}
