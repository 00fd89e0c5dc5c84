/*
 * Tags this provider as the HomeAds network and supplies its two key names, for the banner and
 * interstitial IDs, to GoogleAdsProvider through overridden hooks.
 */
using UnityEngine;

namespace OBTAVEL.ADS
{
	public class HomeAdsProvider : GoogleAdsProvider
	{
		private const string banner_param = "HOMEADS_BANNER_ID";
		private const string interstitial_param = "HOMEADS_INTERSTITIAL_ID";
		/// <summary>
		/// The keys listed here should match the two constants; GetNecessaryParams hands out this
		/// array itself, not a copy.
		/// </summary>
		private string[] necessary_params = 
		{
			banner_param,
			interstitial_param
		};

		override public AdNetwork GetNetworkType()
		{
			return AdNetwork.HomeAds;
		}

		protected override string GetBannerParam () {
			return banner_param;
		}

		protected override string GetInterstitialParam () {
			return interstitial_param;
		}

		public override string[] GetNecessaryParams()
		{
			return necessary_params;
		}
	}
}
