/*
 * Tags this provider as the MidGoogleAds network and gives GoogleAdsProvider its two key names,
 * for the banner and interstitial IDs, through overridden hooks.
 */
using UnityEngine;

namespace OBTAVEL.ADS
{
	public class MidGoogleAdsProvider : GoogleAdsProvider
	{
		private const string banner_param = "MIDGAD_BANNER_ID";
		private const string interstitial_param = "MIDGAD_INTERSTITIAL_ID";
		/// <summary>
		/// GetNecessaryParams returns this one instance array directly, so a caller that writes
		/// into it changes what later calls return.
		/// </summary>
		private string[] necessary_params = 
		{
			banner_param,
			interstitial_param
		};


		override public AdNetwork GetNetworkType()
		{
			return AdNetwork.MidGoogleAds;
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
