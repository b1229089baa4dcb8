/*
 * Drives Audience Network interstitial and rewarded ads for the controller; banners are disabled
 * and their methods do nothing. Each load builds a fresh ad object, registers it on this
 * GameObject, wires its callbacks and starts loading. Those callbacks update this client's flags
 * and report to the AdsController2 singleton. After a close, the client starts its own reload
 * before notifying the controller.
 */
using AudienceNetwork;
using System.Collections.Generic;
using UnityEngine;

public class AdsFANClient : AdsBase
{
    AdView adViewBanner;
    InterstitialAd interstitialAd;
    RewardedVideoAd rewardedVideoAd;
    public override bool isEnableBanner()
    {
        // Returning false keeps ChoseAdsBanner from picking this client and makes SetIdAds skip
        // the Banner key.
        return false;
    }
    public override bool isEnableInter()
    {
        return true;
    }
    public override bool isEnableRewarded()
    {
        return true;
    }

    public override void ShowBanner()
    {
    }

    public override void HideBanner()
    {
    }

    public override void LoadRewarded()
    {
        Debug.Log("Ads: Call Load reward FAN id:" + idRewarded);
        // Blocks a second request while one is loading or an ad is ready. The retry in the failure
        // handler gets past it because isLoadingRewarded is cleared first.
        if (isLoadedRewarded || isLoadingRewarded)
        {
            return;
        }
        isLoadingRewarded = true;
        // A new RewardedVideoAd replaces the previous one on every load.
        rewardedVideoAd = new RewardedVideoAd(idRewarded);
        rewardedVideoAd.Register(gameObject);
        rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            Debug.Log("Ads: Call Load Rewarded FAN id:" + idRewarded);
            isLoadingRewarded = false;
            isLoadedRewarded = true;
            // Clearing isReLoadRewarded after a success gives the next failure its one retry
            // again.
            isReLoadRewarded = false;
            MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Loaded(AdsType.AdsFAN);
        };
        // Retries once: isReLoadRewarded blocks a second retry until a load succeeds, and the
        // controller is told when the retry fails too.
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error) {
            Debug.Log("Ads: Callback Reward FAN load failed! " + error);
            isLoadingRewarded = false;
            if (!isReLoadRewarded)
            {
                Debug.Log("Ads: Reload Reward FAN!");
                isReLoadRewarded = true;
                LoadRewarded();
            }
            else
            {
                MonoSingleton<AdsController2>.Instance.Callback_Rewarded_LoadFailed(AdsType.AdsFAN);
            }
        };
        // The controller does not reload rewarded ads on close, so this reload is what prepares
        // the next video; its success reaches Callback_Rewarded_Loaded.
        rewardedVideoAd.rewardedVideoAdDidClose = delegate ()
        {
            LoadRewarded();
            MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Closed();
        };
        // Completion is the reward signal and is reported separately from the close.
        rewardedVideoAd.RewardedVideoAdComplete = delegate ()
        {
            MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Rewarded();
        };
        rewardedVideoAd.LoadAd();
    }

    public override void ShowRewarded()
    {
        Debug.Log("Ads: Call Show Reward FAN id:" + idRewarded);
        if (isLoadedRewarded)
        {
            Debug.Log("Ads: Show Reward FAN true!");
            rewardedVideoAd.Show();
            // Cleared after Show so the LoadRewarded called from the close handler can request the
            // next ad.
            isLoadedRewarded = false;
        }
        else if (isLoadingRewarded)
        {
            Debug.Log("Ads: Show Reward FAN false! (loading)");
        }
        else
        {
            // Nothing is loading or ready, so a show request turns into a load instead.
            Debug.Log("Ads: Show Reward FAN false! (reload)");
            LoadRewarded();
        }
    }

    public override void LoadInter()
    {
        Debug.Log("Ads: Call Load inter FAN id:" + idInter);
        if (isLoadedInter || isLoadingInter)
        {
            return;
        }
        isLoadingInter = true;
        interstitialAd = new InterstitialAd(idInter);
        interstitialAd.Register(gameObject);
        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("Ads: Callback Inter FAN load Successed!");
            isLoadingInter = false;
            isLoadedInter = true;
            isReLoadInter = false;
            MonoSingleton<AdsController2>.Instance.Callback_Inter_Load_Successed(AdsType.AdsFAN);
        };
        // One automatic retry per run of failures; when it fails too the controller passes on to
        // the next network.
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error) {
            Debug.Log("Ads: Callback Inter FAN load failed! " + error);
            isLoadingInter = false;
            if (!isReLoadInter)
            {
                Debug.Log("Ads: Reload Inter FAN!" );
                isReLoadInter = true;
                LoadInter();
            }
            else
            {
                MonoSingleton<AdsController2>.Instance.Callback_Inter_Load_Failed(AdsType.AdsFAN);
            }
        };
        interstitialAd.interstitialAdDidClose = delegate ()
        {
            // Reloading first sets isLoadingInter, so when the controller's LoadInter picks this
            // client again its guard returns early.
            LoadInter();
            MonoSingleton<AdsController2>.Instance.Callback_Inter_Closed();
        };
        interstitialAd.LoadAd();
    }

    public override void ShowInter()
    {
        Debug.Log("Ads: Call Show Inter FAN id:" + idInter);
        if (isLoadedInter)
        {
            Debug.Log("Ads: Show Inter FAN true!");
            interstitialAd.Show();
            isLoadedInter = false;
        }
        else if (isLoadingInter)
        {
            Debug.Log("Ads: Show Inter FAN false! (loading)");
        }
        else
        {
            Debug.Log("Ads: Show Inter FAN false! (reload)");
            LoadInter();
        }
    }

    /// <summary>
    /// Only keys for enabled formats are read, so the dictionary needs Inter and Reward entries; a
    /// missing one throws KeyNotFoundException.
    /// </summary>
    public override void SetIdAds(Dictionary<AdsIDType, string> ids)
    {
        if (isEnableBanner())
        {
            idBanner = ids[AdsIDType.Banner];
        }
        if (isEnableInter())
        {
            idInter = ids[AdsIDType.Inter];
        }
        if (isEnableRewarded())
        {
            idRewarded = ids[AdsIDType.Reward];
        }
    }
}
