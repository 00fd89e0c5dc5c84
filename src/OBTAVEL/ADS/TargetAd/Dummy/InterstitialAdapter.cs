/*
 * Provides an adapter with no native side: each interstitial event invokes the matching public
 * delegate if one is assigned, so callers can observe events in code.
 */
using System;

namespace OBTAVEL.ADS.TargetAd.Dummy
{
    public sealed class InterstitialAdapter : IInterstitialAdapter
    {
        public Action OnOpen;
        public Action OnClosed;
        public Action OnClick;
        public Action OnLoaded;
        public Action OnLoadedFailed;

        public void Dispose()
        {
        }

        public void OnInterAdClicked()
        {
            OnClick?.Invoke();
        }

        public void OnInterAdClosed()
        {
            OnClosed?.Invoke();
        }

        public void OnInterAdFailedToLoad(int code)
        {
            // The failure code is dropped, and OnLoadedFailed receives no arguments.
            OnLoadedFailed?.Invoke();
        }

        public void OnInterAdLoaded()
        {
            OnLoaded?.Invoke();
        }

        public void OnInterAdOpened()
        {
            OnOpen?.Invoke();
        }
    }
}
