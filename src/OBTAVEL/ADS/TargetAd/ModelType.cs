/*
 * Kinds of house ad model and content; each has one member.
 */
namespace OBTAVEL.ADS.TargetAd
{
    public enum ModelType
    {
        Interstitial
    }

    public enum AdContent
    {
        Any
    }
}
