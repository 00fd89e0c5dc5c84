using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace OBTAVEL.ADS.Core
{
	public static class AdsInterop
	{
		/// <summary>
		/// Null until the ads start.
		/// </summary>
		public static AdsInteropManager manager;
	}

	/// <summary>
	/// The SDK's ad of each network and format: whether it is loaded, its error, its adapter.
	/// </summary>
	public class AdsInteropManager
	{
		readonly Dictionary<AdNetwork, Dictionary<AdType, Ad>> ads = new Dictionary<AdNetwork, Dictionary<AdType, Ad>>();

		/// <summary>
		/// Follows the ad from now on and reports each load, failure and show to AdEventsListener.
		/// </summary>
		public void Track(AdNetwork network, AdType type, Ad ad)
		{
			if (!ads.ContainsKey(network))
				ads[network] = new Dictionary<AdType, Ad>();
			ads[network][type] = ad;

			ad.OnAdLoaded += () => AdEventsListener.SetAdReady(network, type, true);
			ad.OnAdFailedToLoad += error => AdEventsListener.SetAdReady(network, type, false);
			ad.OnAdOpening += () => AdEventsListener.SetAdReady(network, type, false);
		}

		Ad Find(AdNetwork network, AdType type)
		{
			Dictionary<AdType, Ad> formats;
			Ad ad;
			return ads.TryGetValue(network, out formats) && formats.TryGetValue(type, out ad) ? ad : null;
		}

		public bool IsAdLoaded(AdNetwork network, AdType type)
		{
			Ad ad = Find(network, type);
			return ad != null && ad.IsLoaded;
		}

		public string GetCurrentErrorMessage(AdNetwork network, AdType type)
		{
			Ad ad = Find(network, type);
			return ad != null ? ad.ErrorMessage : null;
		}

		public string GetMediationAdapterClassName(AdNetwork network, AdType type)
		{
			Ad ad = Find(network, type);
			return ad != null ? ad.MediationAdapterClassName : null;
		}
	}
}
