/*
 * Serves banner, interstitial and rewarded ads through Google Mobile Ads for the AdsMOG slot of
 * AdsController2. Banners and interstitials are rebuilt on each show or load: old handlers are
 * detached and the old view is destroyed first. Rewarded ads go through the shared
 * RewardBasedVideoAd.Instance, so handlers are attached once. The isSelectedAds flag then filters
 * out events that do not follow this client's own load or show. Every request adds
 * AdsController2.idDeviceTest as a test device, and results flow back through the controller's
 * Callback_ methods.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsMOGClient : AdsBase
{
    InterstitialAd interstitialAdView;
    BannerView bannerAdView;
    RewardBasedVideoAd rewardedAdView;
    AdRequest request;
    /// <summary>
    /// True from this client's rewarded load or show until a close or a load failure; while it is
    /// false, the rewarded handlers ignore events from the shared instance.
    /// </summary>
    bool isSelectedAds = false;

    AdsType adsType = AdsType.AdsMOG;
    public override bool isEnableBanner()
    {
        return true;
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
        Debug.Log("Ads: Call Show banner MOG id:" + idBanner);
        // Handlers are removed before Destroy so the discarded view cannot call them.
        if (bannerAdView != null)
        {
            bannerAdView.OnAdLoaded -= bannerAdView_OnAdLoaded;
            bannerAdView.OnAdFailedToLoad -= bannerAdView_OnAdFailedToLoad;
            bannerAdView.Destroy();
        }
        // Every ShowBanner loads a brand-new smart banner at the bottom rather than reshowing a
        // hidden one.
        bannerAdView = new BannerView(idBanner, AdSize.SmartBanner, AdPosition.Bottom);
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();
        bannerAdView.OnAdLoaded += bannerAdView_OnAdLoaded;
        bannerAdView.OnAdFailedToLoad += bannerAdView_OnAdFailedToLoad;
        bannerAdView.LoadAd(request);
    }
    private void bannerAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Ads: Callback Banner MOG load failed! " + e.Message);
    }
    private void bannerAdView_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Ads: Callback Banner MOG load Successed!");
    }

    public override void HideBanner()
    {
        if(bannerAdView != null)
        {
            // Hide keeps the view; the next ShowBanner destroys it and loads a new one.
            bannerAdView.Hide();
        }
    }

    public override void LoadInter()
    {
        Debug.Log("Ads: Call Load inter MOG id:" + idInter);
        if (isLoadedInter || isLoadingInter)
        {
            return;
        }
        isLoadingInter = true;
        if (interstitialAdView != null)
        {
            interstitialAdView.OnAdLoaded -= interstitial_AdLoaded;
            interstitialAdView.OnAdFailedToLoad -= InterstitialAdView_OnAdFailedToLoad;
            interstitialAdView.OnAdClosed -= interstitial_AdClosed;
            interstitialAdView.Destroy();
        }
        interstitialAdView = new InterstitialAd(idInter);
        interstitialAdView.OnAdLoaded += interstitial_AdLoaded;
        interstitialAdView.OnAdFailedToLoad += InterstitialAdView_OnAdFailedToLoad;
        interstitialAdView.OnAdClosed += interstitial_AdClosed;
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();
        interstitialAdView.LoadAd(request);
    }
    private void interstitial_AdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Ads: Callback Inter MOG load Successed!");
        isLoadingInter = false;
        isLoadedInter = true;
        MonoSingleton<AdsController2>.Instance.Callback_Inter_Load_Successed(adsType);
        // Reset after reporting success, although this client never retries an interstitial
        // itself.
        isReLoadInter = false;
    }

    private void InterstitialAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Ads: Callback Inter MOG load failed! " + e.Message);
        isLoadingInter = false;
        // There is no local retry here: the controller marks AdsMOG failed and moves on to another
        // network.
        MonoSingleton<AdsController2>.Instance.Callback_Inter_Load_Failed(adsType);
    }

    private void interstitial_AdClosed(object sender, System.EventArgs e)
    {
        // Reloading first marks this client as loading, so the repeated request from the
        // controller's LoadInter returns at the guard.
        LoadInter();
        MonoSingleton<AdsController2>.Instance.Callback_Inter_Closed();
    }

    public override void ShowInter()
    {
        Debug.Log("Ads: Call Show Inter MOG id:" + idInter);
        if (isLoadedInter)
        {
            Debug.Log("Ads: Show Inter MOG true!");
            interstitialAdView.Show();
            isLoadedInter = false;
        }
        else if(isLoadingInter)
        {
            Debug.Log("Ads: Show Inter MOG false! (loading)");
        }
        else
        {
            Debug.Log("Ads: Show Inter MOG false! (reload)");
            LoadInter();
        }
    }

    public override void LoadRewarded()
    {
        Debug.Log("Ads: Call Load Rewarded MOG id:" + idRewarded);
        if (isLoadedRewarded || isLoadingRewarded)
        {
            return;
        }
        isLoadingRewarded = true;
        isSelectedAds = true;
        // The shared instance would raise each event once per subscription, so handlers are
        // attached only on the first load.
        if (rewardedAdView == null)
        {
            rewardedAdView = RewardBasedVideoAd.Instance;
            rewardedAdView.OnAdLoaded += RewardedAdView_OnAdLoaded;
            rewardedAdView.OnAdFailedToLoad += RewardedAdView_OnAdFailedToLoad;
            rewardedAdView.OnAdRewarded += RewardedAdView_OnAdRewarded;
            rewardedAdView.OnAdClosed += RewardedAdView_OnAdClosed;
        }
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();
        rewardedAdView.LoadAd(request, idRewarded);
    }
    private void RewardedAdView_OnAdClosed(object sender, System.EventArgs e)
    {
        if (!isSelectedAds)
        {
            return;
        }
        isSelectedAds = false;
        Debug.Log("Ads: Rewarded MOG closed!");
        // Here the controller is told before the reload, the reverse of the interstitial close
        // order.
        MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Closed();
        LoadRewarded();
    }

    private void RewardedAdView_OnAdRewarded(object sender, Reward e)
    {
        if (!isSelectedAds)
        {
            return;
        }
        Debug.Log("Ads: Rewarded MOG rewarded!");
        MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Rewarded();
    }

    private void RewardedAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        if (!isSelectedAds)
        {
            return;
        }
        // Cleared on failure so later events from the shared instance are ignored until this
        // client loads again.
        isSelectedAds = false;
        Debug.Log("Ads: Callback Rewarded MOG load failed! " + e.Message);
        isLoadingRewarded = false;
        MonoSingleton<AdsController2>.Instance.Callback_Rewarded_LoadFailed(adsType);
    }

    private void RewardedAdView_OnAdLoaded(object sender, System.EventArgs e)
    {
        if (!isSelectedAds)
        {
            return;
        }
        Debug.Log("Ads: Callback Rewarded MOG load Successed!");
        isLoadingRewarded = false;
        isLoadedRewarded = true;
        isReLoadRewarded = false;
        MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Loaded(adsType);
    }

    public override void ShowRewarded()
    {
        Debug.Log("Ads: Call Show Rewarded MOG id:" + idRewarded);
        if (isLoadedRewarded)
        {
            Debug.Log("Ads: Show Rewarded MOG true!");
            // Set again just before Show so the reward and close events of this showing pass the
            // guard.
            isSelectedAds = true;
            rewardedAdView.Show();
            isLoadedRewarded = false;
        }
        else if (isLoadingRewarded)
        {
            Debug.Log("Ads: Show Rewarded MOG false! (loading)");
        }
        else
        {
            Debug.Log("Ads: Show Rewarded MOG false! (reload)");
            LoadRewarded();
        }
    }

    /// <summary>
    /// Reads all three keys, so the dictionary must hold Banner, Inter and Reward entries.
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
