/*
 * Implements a Java interface on the Unity side, so Java code can call these methods to send
 * interstitial load, show and destroy requests into TargetAdManager.
 */
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd.Android
{
    public sealed class UnityInterstitialHandler : AndroidJavaProxy
    {
        public const string nativeInterface = "com.quadaria.ads.UnityInterstitialHandler";

        public UnityInterstitialHandler() : base(nativeInterface)
        {
        }

        public void LoadInterstitial(AndroidJavaObject adapter, string serverParams)
        {
            var server = TargetAdManager.ParseServerParams(serverParams);
            // Pairs the wrapped Java adapter with the parsed parameters in one handler that is
            // passed to the manager.
            var h = new AdapterHandler(new InterstitialAdapter(adapter), server);
            TargetAdManager.LoadInterstitial(h);
        }

        public void ShowInterstitial(int modelId)
        {
            TargetAdManager.ShowInterstitial(modelId);
        }

        public void Destroy(int modelId)
        {
            TargetAdManager.Destroy(modelId);
        }
    }
}
