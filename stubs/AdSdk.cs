// Stand-in for the ad network SDK (an ad service): no network and nothing drawn. An ad loaded with a
// non-empty unit id is ready on the next frame; an empty id fails with an error message. A full-screen
// ad opens when shown and closes on the next frame; a rewarded ad grants its reward before closing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, BottomLeft, BottomRight }

    public class Ad
    {
        /// <summary>The mediation adapter class that served the ads: the stand-in itself.</summary>
        public const string StandInAdapter = "GoogleMobileAds.Api.StandInAdapter";

        public readonly string AdUnitId;
        public bool IsLoaded { get; private set; }
        public string ErrorMessage { get; private set; }
        public string MediationAdapterClassName { get; private set; }

        public event Action OnAdLoaded;
        public event Action<string> OnAdFailedToLoad;
        public event Action OnAdOpening;
        public event Action OnAdClosed;

        protected Ad(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd() => Engine.Later(() =>
        {
            IsLoaded = !string.IsNullOrEmpty(AdUnitId);
            ErrorMessage = IsLoaded ? null : "No ad unit id";
            if (IsLoaded) { MediationAdapterClassName = StandInAdapter; OnAdLoaded?.Invoke(); }
            else OnAdFailedToLoad?.Invoke(ErrorMessage);
        });

        /// <summary>Opens a loaded full-screen ad; it closes on the next frame. False if not loaded.</summary>
        protected bool Open(Action beforeClose)
        {
            if (!IsLoaded) return false;
            IsLoaded = false;
            OnAdOpening?.Invoke();
            Engine.Later(() => { beforeClose?.Invoke(); OnAdClosed?.Invoke(); });
            return true;
        }
    }

    public sealed class BannerView : Ad
    {
        public bool IsShown { get; private set; }
        public AdPosition Position { get; private set; }
        public BannerView(string adUnitId, int width, int height, AdPosition position) : base(adUnitId)
        {
            Position = position;
        }

        public void Show() => IsShown = IsLoaded;
        public void Hide() => IsShown = false;
        public void SetPosition(AdPosition position) => Position = position;
    }

    public sealed class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public bool Show() => Open(null);
    }

    public sealed class RewardedAd : Ad
    {
        public RewardedAd(string adUnitId) : base(adUnitId) { }
        public bool Show(Action onUserEarnedReward) => Open(onUserEarnedReward);
    }
}
