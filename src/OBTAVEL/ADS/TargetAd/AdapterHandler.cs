/*
 * Pairs an interstitial adapter with its server params; TargetAdManager keeps one per model id and
 * reads both fields when showing.
 */
namespace OBTAVEL.ADS.TargetAd
{
    public sealed class AdapterHandler
    {
        public readonly IInterstitialAdapter adapter;
        public readonly ServerParams serverParams;

        public AdapterHandler(IInterstitialAdapter adapter, ServerParams serverParams)
        {
            this.adapter = adapter;
            this.serverParams = serverParams;
        }
    }
}
