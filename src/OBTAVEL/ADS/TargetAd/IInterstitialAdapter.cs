using System;

namespace OBTAVEL.ADS.TargetAd
{
    /// <summary>
    /// The ad network's side of a house interstitial, told of each step of its life.
    /// </summary>
    public interface IInterstitialAdapter : IDisposable
    {
        void OnInterAdClicked();
        void OnInterAdClosed();
        void OnInterAdFailedToLoad(int code);
        void OnInterAdLoaded();
        void OnInterAdOpened();
    }
}
