/*
 * Implements the AdsBase contract a second time for the Adx network using the same Google Mobile
 * Ads API types, tagging every load callback to AdsController2.Instance with AdsType.AdsAdx. The
 * flow matches the Admob client: SetIdAds supplies the ad unit ids, Load calls guard against
 * duplicate requests, Show calls consume a ready ad or trigger a load, and close events
 * immediately preload the next ad. The rewarded side shares the library's single
 * RewardBasedVideoAd instance, so the isSelectedAds flag decides whether this client reacts to
 * that instance's events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;



public class AdsAdxClient : AdsBase
{
    InterstitialAd interstitialAdView;
    BannerView bannerAdView;
    /// <summary>
    /// RewardBasedVideoAd.Instance is one object for the whole app, so other clients subscribing to
    /// it receive the same events as this one.
    /// </summary>
    RewardBasedVideoAd rewardedAdView;
    
    AdRequest request;
    /// <summary>
    /// Set on load and show, cleared on close or failed load; each rewarded handler returns early
    /// while it is false.
    /// </summary>
    private bool isSelectedAds;
    /// <summary>
    /// Passed to the controller's load callbacks so it can tell this network's results apart.
    /// </summary>
    private AdsType adsType = AdsType.AdsAdx;

    public override bool isEnableBanner() { return true; }
    public override bool isEnableInter() { return true; }
    public override bool isEnableRewarded() { return true; }

    #region BANNER

    /// <summary>
    /// Any previous banner is unhooked and destroyed first, so only one banner view exists at a
    /// time.
    /// </summary>
    public override void ShowBanner()
    {
        Debug.Log(String.Format("Ads: Call Show banner Adx id:{0}", idBanner));
        if (bannerAdView != null)
        {
            bannerAdView.OnAdLoaded -= bannerAdView_OnAdLoaded;
            bannerAdView.OnAdFailedToLoad -= bannerAdView_OnAdFailedToLoad;

            bannerAdView.Destroy();
        }

        bannerAdView = new BannerView(idBanner, AdSize.SmartBanner, AdPosition.Bottom); 
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();

        bannerAdView.OnAdLoaded += bannerAdView_OnAdLoaded;
        bannerAdView.OnAdFailedToLoad += bannerAdView_OnAdFailedToLoad;

        bannerAdView.LoadAd(request);
    }

    void bannerAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Banner Adx load failed! {0}", e.Message));
        
    }

    void bannerAdView_OnAdLoaded(object sender, EventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Banner Adx load Successed!"));
    }

    /// <summary>
    /// Keeps the view alive; showing again goes through ShowBanner, which creates and loads a new
    /// banner.
    /// </summary>
    public override void HideBanner()
    {
        if (bannerAdView != null)
            bannerAdView.Hide();
    }

    #endregion

    #region INTER

    public override void LoadInter()
    {
        Debug.Log(String.Format("Ads: Call Load inter Adx id:{0}", idInter));

        // Guards against a second request while one is pending or a loaded ad is still unused.
        if (isLoadedInter || isLoadingInter)
            return;
        // Set before the view is created so that a repeated call made during setup is turned away.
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

    void interstitial_AdLoaded(object sender, EventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Inter Adx load Successed!"));
        isLoadingInter = false;
        isLoadedInter = true;

        // The flags are updated before the controller is told, so a ShowInter issued from inside
        // that callback finds the ad ready.
        AdsController2.Instance.Callback_Inter_Load_Successed(adsType);
        isReLoadInter = false;
    }

    void InterstitialAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Inter Adx load failed! {0}", e.Message));
        // No automatic retry; the next LoadInter, or ShowInter in its reload branch, starts a new
        // attempt.
        isLoadingInter = false;
        AdsController2.Instance.Callback_Inter_Load_Failed(adsType);
    }

    void interstitial_AdClosed(object sender, EventArgs e)
    {
        // Because ShowInter cleared isLoadedInter, this reload is accepted and the next
        // interstitial begins loading at once.
        LoadInter();

        AdsController2.Instance.Callback_Inter_Closed();
    }

    /// <summary>
    /// A ready ad is shown and marked used; while a load is pending, the call only logs; otherwise
    /// it starts a load and shows nothing now.
    /// </summary>
    public override void ShowInter()
    {
        Debug.Log(String.Format("Ads: Call Show Inter Adx id:{0}", idInter));
        if (isLoadedInter)
        {
            Debug.Log(String.Format("Ads: Show Inter Adx true!"));
            interstitialAdView.Show();
            isLoadedInter = false;
        }
        else
            if(isLoadingInter)
                Debug.Log(String.Format("Ads: Show Inter Adx false! (loading)"));
            else
            {
                Debug.Log(String.Format("Ads: Show Inter Adx false! (reload)"));
                LoadInter();
            }
    }

    #endregion

    #region REWARD

    public override void LoadRewarded()
    {
        Debug.Log(String.Format("Ads: Call Load Rewarded Adx id:{0}", idRewarded));

        if (isLoadedRewarded || isLoadingRewarded)
            return;
        isLoadingRewarded = true;
        isSelectedAds = true;
        // Hooks the handlers only once, when the shared instance is first fetched.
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

    void RewardedAdView_OnAdClosed(object sender, EventArgs e)
    {
        if (!isSelectedAds)
            return;
        // Cleared before LoadRewarded, which sets it again, so the closed callback and the next
        // load claim stay in order.
        isSelectedAds = false;
        Debug.Log(String.Format("Ads: Rewarded Adx closed!"));
        AdsController2.Instance.Callback_Rewarded_Closed();
        LoadRewarded();
    }

    void RewardedAdView_OnAdRewarded(object sender, Reward e)
    {
        // Does not clear isSelectedAds, so the close event that follows is still handled.
        if (!isSelectedAds)
            return;
        Debug.Log(String.Format("Ads: Rewarded Adx rewarded!"));
        AdsController2.Instance.Callback_Rewarded_Rewarded();
    }

    void RewardedAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        if (!isSelectedAds)
            return;
        // After a failure this client stops reacting to the shared instance until it loads or
        // shows again.
        isSelectedAds = false;
        Debug.Log(String.Format("Ads: Callback Rewarded Adx load failed! {0}", e.Message));
        isLoadingRewarded = false;
        AdsController2.Instance.Callback_Rewarded_LoadFailed(adsType);
    }

    void RewardedAdView_OnAdLoaded(object sender, EventArgs e)
    {
        if (!isSelectedAds)
            return;
        Debug.Log(String.Format("Ads: Callback Rewarded Adx load Successed!"));
        isLoadingRewarded = false;
        isLoadedRewarded = true;
        isReLoadRewarded = false;
        AdsController2.Instance.Callback_Rewarded_Loaded(adsType);
    }

    public override void ShowRewarded()
    {
        Debug.Log(String.Format("Ads: Call Show Rewarded Adx id:{0}", idRewarded));
        if (isLoadedRewarded)
        {
            Debug.Log(String.Format("Ads: Show Rewarded Adx true!"));
            // Claims the singleton before Show so the reward and close callbacks for this display
            // are handled here.
            isSelectedAds = true;
            rewardedAdView.Show();
            isLoadedRewarded = false;
        }
        else
            if (isLoadingRewarded)
                Debug.Log(String.Format("Ads: Show Rewarded Adx false! (loading)"));
            else
            {
                Debug.Log(String.Format("Ads: Show Rewarded Adx false! (reload)"));
                LoadRewarded();
            }
    }

    #endregion

    #region COMMON

    /// <summary>
    /// With all three kinds enabled, the dictionary must hold Banner, Inter and Reward keys, or the
    /// indexer throws.
    /// </summary>
    public override void SetIdAds(Dictionary<AdsIDType, string> ids)
    {
        if (isEnableBanner())
            idBanner = ids[AdsIDType.Banner];  

        if (isEnableInter())
            this.idInter = ids[AdsIDType.Inter];

        if (isEnableRewarded())
            this.idRewarded = ids[AdsIDType.Reward];
    }

    #endregion
}
