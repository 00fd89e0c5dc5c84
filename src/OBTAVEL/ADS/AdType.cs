namespace OBTAVEL.ADS
{
	/// <summary>
	/// The kinds of ad unit that a settings param names.
	/// </summary>
	public enum AdType
	{
		MEDIATION,
		INTERSTITIAL,
		BANNER,
		REWARDED,
		NATIVE
	}
}
