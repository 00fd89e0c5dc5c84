/*
 * CreateProvider makes providers for the first three networks; Mediation starts the native banner
 * and rewarded video.
 */
namespace OBTAVEL.ADS
{
	public enum AdNetwork
	{
		HighGoogleAds,
		MidGoogleAds,
		HomeAds,
		Mediation
	}
}
