// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api, GoogleMobileAds.Common), with no ad
// server: a load succeeds when its ad unit id is not empty and fails when it is; a shown
// interstitial closes; a shown rewarded video rewards, then closes. Every callback comes on the
// next frame, never inside the call that caused it.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    public static class MobileAdsEventExecutor
    {
        public static void ExecuteInUpdate(Action action) { Engine.Later(action); }

        internal static void Load(string kind, string adUnitId, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            Debug.Log("[GoogleMobileAds] load " + kind + " '" + adUnitId + "'");
            ExecuteInUpdate(() =>
            {
                if (string.IsNullOrEmpty(adUnitId)) failed(new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
                else loaded();
            });
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// This stub ignores the device id, unlike the SDK, which adds it to the request's test
            /// devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>Shown as soon as it has loaded.</summary>
    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.Load("banner", adUnitId, () =>
            {
                Debug.Log("[GoogleMobileAds] banner shown '" + adUnitId + "'");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public void Hide() { Debug.Log("[GoogleMobileAds] banner hidden '" + adUnitId + "'"); }

        /// <summary>
        /// An empty body in this stub, unlike the SDK, which removes and releases the banner.
        /// </summary>
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.Load("interstitial", adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public void Show()
        {
            Debug.Log("[GoogleMobileAds] interstitial shown '" + adUnitId + "'");
            MobileAdsEventExecutor.ExecuteInUpdate(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() { }
    }

    /// <summary>One shared instance for the whole app, as in the SDK; a new one after the app quits.</summary>
    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        static RewardBasedVideoAd() { Application.quitting += () => instance = null; }

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            MobileAdsEventExecutor.Load("rewarded video", adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public void Show()
        {
            Debug.Log("[GoogleMobileAds] rewarded video shown '" + adUnitId + "'");
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                // This stub always rewards with the fixed type "reward" and amount 1, never
                // closing without a reward. In the SDK, the reward comes from the ad unit's
                // settings, and a video closed early gives none.
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
