// Stand-in for the Audience Network SDK, with no ad server: a load succeeds when its placement id
// is not empty and fails when it is; a shown ad closes, a rewarded video after playing to its end.
// Callbacks come on the next frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class AdView { }

    public abstract class FullScreenAd
    {
        readonly string placementId;
        readonly string kind;

        protected FullScreenAd(string kind, string placementId)
        {
            this.kind = kind;
            this.placementId = placementId;
        }

        /// <summary>
        /// Does nothing in this stub, unlike the SDK, where it ties the ad to the object that
        /// receives its callbacks.
        /// </summary>
        public void Register(GameObject gameObject) { }

        protected void Load(Action loaded, Action<string> failed)
        {
            Debug.Log("[AudienceNetwork] load " + kind + " '" + placementId + "'");
            Engine.Later(() =>
            {
                if (string.IsNullOrEmpty(placementId)) failed?.Invoke("Invalid placement id");
                else loaded?.Invoke();
            });
        }

        protected void Show(Action closed)
        {
            Debug.Log("[AudienceNetwork] " + kind + " shown '" + placementId + "'");
            Engine.Later(() => closed?.Invoke());
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action interstitialAdDidClose;

        public InterstitialAd(string placementId) : base("interstitial", placementId) { }

        public void LoadAd() { Load(() => InterstitialAdDidLoad?.Invoke(), e => InterstitialAdDidFailWithError?.Invoke(e)); }

        public void Show() { Show(() => interstitialAdDidClose?.Invoke()); }
    }

    public class RewardedVideoAd : FullScreenAd
    {
        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action rewardedVideoAdDidClose;
        public Action RewardedVideoAdComplete;

        public RewardedVideoAd(string placementId) : base("rewarded video", placementId) { }

        public void LoadAd() { Load(() => RewardedVideoAdDidLoad?.Invoke(), e => RewardedVideoAdDidFailWithError?.Invoke(e)); }

        public void Show()
        {
            Show(() =>
            {
                // This stub always reports the video as complete before closing, whereas the SDK
                // does so only when it is watched to the end.
                RewardedVideoAdComplete?.Invoke();
                rewardedVideoAdDidClose?.Invoke();
            });
        }
    }
}
