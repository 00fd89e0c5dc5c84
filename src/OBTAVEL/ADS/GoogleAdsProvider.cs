/*
 * Subclasses name their network and the settings params for ad unit ids. Init reads those ids from
 * AdsSettings, creates a bottom banner of the standard size and an interstitial, registers both
 * with AdsInterop.manager, logs load failures and starts loading. A closed interstitial is
 * reloaded at once and reported to ManagerGoogle. ShowInterstitial records the network and adapter
 * as the last interstitial before showing.
 */
using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using GoogleMobileAds.Api;
using SdkPosition = GoogleMobileAds.Api.AdPosition;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// One ad network's banner and interstitial, with the unit ids that its params resolve to in the
	/// settings. Each load, failure and show is reported to AdsInterop and AdEventsListener.
	/// </summary>
	public abstract class GoogleAdsProvider
	{
		BannerView banner;
		InterstitialAd interstitial;

		public abstract AdNetwork GetNetworkType();
		protected abstract string GetBannerParam();
		protected abstract string GetInterstitialParam();
		public abstract string[] GetNecessaryParams();

		public void Init()
		{
			Dictionary<string, string> ids = AdsSettings.GetSettings(GetNecessaryParams());
			string bannerId, interstitialId;
			// A missing param leaves its id null, and the ad is still created with it.
			ids.TryGetValue(GetBannerParam(), out bannerId);
			ids.TryGetValue(GetInterstitialParam(), out interstitialId);

			banner = new BannerView(bannerId, AdSize.Standard_banner_320x50.width, AdSize.Standard_banner_320x50.height, SdkPosition.Bottom);
			// Needs AdsInterop.manager, which ManagerGoogle.StartAds creates before calling Init.
			AdsInterop.manager.Track(GetNetworkType(), Core.AdType.Banner, banner);
			banner.OnAdFailedToLoad += LogError;
			banner.LoadAd();

			interstitial = new InterstitialAd(interstitialId);
			AdsInterop.manager.Track(GetNetworkType(), Core.AdType.Interstitial, interstitial);
			interstitial.OnAdFailedToLoad += LogError;
			interstitial.OnAdClosed += OnInterstitialClosed;
			interstitial.LoadAd();
		}

		void LogError(string error)
		{
			AdsManager.LogMessage(GetNetworkType() + ": " + error, true);
		}

		void OnInterstitialClosed()
		{
			// Starts loading the next interstitial before listeners hear of the close.
			interstitial.LoadAd();
			ManagerGoogle.InterstitialClosed();
		}

		public bool IsInterstitialReady()
		{
			return interstitial.IsLoaded;
		}

		public bool ShowInterstitial()
		{
			// Returns false without recording anything when nothing is loaded.
			if (!interstitial.IsLoaded) return false;
			AdsManager.SetLastInter(GetNetworkType(), interstitial.MediationAdapterClassName);
			return interstitial.Show();
		}

		public BannerView GetBanner()
		{
			return banner;
		}
	}
}
