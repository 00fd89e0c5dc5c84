/*
 * Wraps a Java ad adapter object so that interstitial events raised on the Unity side are
 * forwarded to it by Java method name. The static helpers reach the same Java class to register a
 * handler proxy and to query installed apps. Each helper opens a short-lived class reference and
 * disposes it.
 */
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd.Android
{
    public sealed class InterstitialAdapter : IInterstitialAdapter
    {
        public const string nativeClass = "com.quadaria.ads.OBTAVELAdAdapter";
        readonly AndroidJavaObject adapter;

        public InterstitialAdapter(AndroidJavaObject adapter)
        {
            this.adapter = adapter;
        }

        public void Dispose()
        {
            // Dispose accepts a null adapter, but the event methods call it without a check, so
            // they need a non-null adapter.
            if (adapter != null)
                adapter.Dispose();
        }

        public void OnInterAdClicked()
        {
            adapter.Call("onInterAdClicked");
        }

        public void OnInterAdClosed()
        {
            adapter.Call("onInterAdClosed");
        }

        public void OnInterAdFailedToLoad(int code)
        {
            adapter.Call("onInterAdFailedToLoad", code);
        }

        public void OnInterAdLoaded()
        {
            adapter.Call("onInterAdLoaded");
        }

        public void OnInterAdOpened()
        {
            adapter.Call("onInterAdOpened");
        }

        public static void SetHandler(UnityInterstitialHandler handler)
        {
            using (var ads = new AndroidJavaClass(nativeClass))
                ads.CallStatic("setHandler", handler);
        }

        /// <summary>
        /// Returns the int array from the Java filterInstalledApps call for the given list alias.
        /// </summary>
        public static int[] FilterInstalledApps(string listAlias)
        {
            using (var ads = new AndroidJavaClass(nativeClass))
                return ads.CallStatic<int[]>("filterInstalledApps", listAlias);
        }
    }
}
