/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded-video APIs behind the AdsBase
 * contract and reports load, close and reward events to AdsController2.Instance. Callers first
 * pass ad unit ids through SetIdAds, then call the Load and Show methods. The inherited isLoading
 * and isLoaded flags form a small state machine that blocks duplicate loads and decides whether a
 * show displays, waits or starts a load. Each show clears the loaded flag and each close starts
 * the next load, so another ad is preloaded after every display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;



public class AdsAdmobClient : AdsBase
{
    private AdsType adsType;
    InterstitialAd interstitialAdView;
    BannerView bannerAdView;
    /// <summary>
    /// Holds RewardBasedVideoAd.Instance, a library-wide singleton, so it is fetched and subscribed
    /// once instead of being rebuilt on every load like the interstitial.
    /// </summary>
    RewardBasedVideoAd rewardedAdView;
    
    AdRequest request;
    /// <summary>
    /// True while this client owns the current rewarded load or show; the singleton raises its
    /// events to every subscriber, so the rewarded handlers ignore them whenever this is false.
    /// </summary>
    private bool isSelectedAds;

    public override bool isEnableBanner() { return true; }
    public override bool isEnableInter() { return true; }
    public override bool isEnableRewarded() { return true; }

    #region BANNER

    /// <summary>
    /// Builds a fresh bottom smart banner on every call instead of reshowing the old one; handlers
    /// are detached before Destroy so the discarded view cannot call back into this object.
    /// </summary>
    public override void ShowBanner()
    {
        Debug.Log(String.Format("Ads: Call Show banner Admob id:{0}", idBanner));
        if (bannerAdView != null)
        {
            bannerAdView.OnAdLoaded -= bannerAdView_OnAdLoaded;
            bannerAdView.OnAdFailedToLoad -= bannerAdView_OnAdFailedToLoad;

            bannerAdView.Destroy();
        }

        bannerAdView = new BannerView(idBanner, AdSize.SmartBanner, AdPosition.Bottom); 
        // The shared request field is rebuilt before every load, with AdsController2.idDeviceTest
        // registered as a test device.
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();

        bannerAdView.OnAdLoaded += bannerAdView_OnAdLoaded;
        bannerAdView.OnAdFailedToLoad += bannerAdView_OnAdFailedToLoad;

        bannerAdView.LoadAd(request);
    }

    void bannerAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Banner Admob load failed! {0}", e.Message));
        
    }

    void bannerAdView_OnAdLoaded(object sender, EventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Banner Admob load Successed!"));
    }

    /// <summary>
    /// Only hides the view, which stays alive until the next ShowBanner replaces it; before the
    /// first ShowBanner this does nothing.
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
        Debug.Log(String.Format("Ads: Call Load inter Admob id:{0}", idInter));

        // Returns while an interstitial is loading or ready, so at most one request is in flight
        // and a ready ad is never thrown away.
        if (isLoadedInter || isLoadingInter)
            return;
        isLoadingInter = true;
        if (interstitialAdView != null)
        {
            interstitialAdView.OnAdLoaded -= interstitial_AdLoaded;
            interstitialAdView.OnAdFailedToLoad -= InterstitialAdView_OnAdFailedToLoad;
            interstitialAdView.OnAdClosed -= interstitial_AdClosed;
            interstitialAdView.Destroy();
        }

        // A new InterstitialAd is created for each load, with the previous one unhooked and
        // destroyed above.
        interstitialAdView = new InterstitialAd(idInter);
        interstitialAdView.OnAdLoaded += interstitial_AdLoaded;
        interstitialAdView.OnAdFailedToLoad += InterstitialAdView_OnAdFailedToLoad;
        interstitialAdView.OnAdClosed += interstitial_AdClosed;
        request = new AdRequest.Builder().AddTestDevice(AdsController2.idDeviceTest).Build();

        interstitialAdView.LoadAd(request);
    }

    void interstitial_AdLoaded(object sender, EventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Inter Admob load Successed!"));
        isLoadingInter = false;
        isLoadedInter = true;

        AdsController2.Instance.Callback_Inter_Load_Successed(adsType);
        isReLoadInter = false;
    }

    void InterstitialAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(String.Format("Ads: Callback Inter Admob load failed! {0}", e.Message));
        // Clearing the flag lets a later LoadInter or ShowInter retry; nothing in this class
        // retries on its own.
        isLoadingInter = false;
        AdsController2.Instance.Callback_Inter_Load_Failed(adsType);
    }

    void interstitial_AdClosed(object sender, EventArgs e)
    {
        // ShowInter has already cleared isLoadedInter, so this call passes the guard and starts
        // preloading the next interstitial before the controller hears about the close.
        LoadInter();

        AdsController2.Instance.Callback_Inter_Closed();
    }

    /// <summary>
    /// Three outcomes: a ready ad is shown and marked used; while loading, only a log line is
    /// written; otherwise a load starts and nothing appears on this call.
    /// </summary>
    public override void ShowInter()
    {
        Debug.Log(String.Format("Ads: Call Show Inter Admob id:{0}", idInter));
        if (isLoadedInter)
        {
            Debug.Log(String.Format("Ads: Show Inter Admob true!"));
            interstitialAdView.Show();
            isLoadedInter = false;
        }
        else
            if(isLoadingInter)
                Debug.Log(String.Format("Ads: Show Inter Admob false! (loading)"));
            else
            {
                Debug.Log(String.Format("Ads: Show Inter Admob false! (reload)"));
                LoadInter();
            }
    }

    #endregion

    #region REWARD

    public override void LoadRewarded()
    {
        Debug.Log(String.Format("Ads: Call Load Rewarded Admob id:{0}", idRewarded));

        if (isLoadedRewarded || isLoadingRewarded)
            return;
        isLoadingRewarded = true;
        // Claims the shared rewarded singleton for this client so its events are handled here.
        isSelectedAds = true;
        // Subscribes only on the first load; later loads reuse the same handlers, which avoids
        // firing each callback twice.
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
        isSelectedAds = false;
        Debug.Log(String.Format("Ads: Rewarded Admob closed!"));
        AdsController2.Instance.Callback_Rewarded_Closed();
        // ShowRewarded cleared isLoadedRewarded, so this passes the guard, sets isSelectedAds
        // again and preloads the next video.
        LoadRewarded();
    }

    void RewardedAdView_OnAdRewarded(object sender, Reward e)
    {
        // This handler leaves isSelectedAds set so the close event that follows the reward is
        // still handled.
        if (!isSelectedAds)
            return;
        Debug.Log(String.Format("Ads: Rewarded Admob rewarded!"));
        AdsController2.Instance.Callback_Rewarded_Rewarded();
    }

    void RewardedAdView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        if (!isSelectedAds)
            return;
        // Releasing the claim makes later singleton events be ignored until the next LoadRewarded
        // or ShowRewarded.
        isSelectedAds = false;
        Debug.Log(String.Format("Ads: Callback Rewarded Admob load failed! {0}", e.Message));
        isLoadingRewarded = false;
        AdsController2.Instance.Callback_Rewarded_LoadFailed(adsType);
    }

    void RewardedAdView_OnAdLoaded(object sender, EventArgs e)
    {
        if (!isSelectedAds)
            return;
        Debug.Log(String.Format("Ads: Callback Rewarded Admob load Successed!"));
        isLoadingRewarded = false;
        isLoadedRewarded = true;
        isReLoadRewarded = false;
        AdsController2.Instance.Callback_Rewarded_Loaded(adsType);
    }

    public override void ShowRewarded()
    {
        Debug.Log(String.Format("Ads: Call Show Rewarded Admob id:{0}", idRewarded));
        if (isLoadedRewarded)
        {
            Debug.Log(String.Format("Ads: Show Rewarded Admob true!"));
            // Re-claimed before Show so the reward and close events from this display reach this
            // client.
            isSelectedAds = true;
            rewardedAdView.Show();
            isLoadedRewarded = false;
        }
        else
            if (isLoadingRewarded)
                Debug.Log(String.Format("Ads: Show Rewarded Admob false! (loading)"));
            else
            {
                Debug.Log(String.Format("Ads: Show Rewarded Admob false! (reload)"));
                LoadRewarded();
            }
    }

    #endregion

    #region COMMON

    /// <summary>
    /// Reads only the kinds this client enables, which here are all three; a missing key makes the
    /// dictionary indexer throw KeyNotFoundException.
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
