namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// The ad formats whose load state is reported per network.
	/// </summary>
	public enum AdType
	{
		Banner,
		Interstitial,
		Rewarded,
		RewardedInterstitial
	}
}
