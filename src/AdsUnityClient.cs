/*
 * Gives the controller Unity Ads rewarded videos only. It initializes the SDK in Start, reports
 * readiness through isHadRewarded, and maps each show result to the controller's rewarded
 * callbacks. Its load, id, banner and interstitial overrides do nothing. The controller therefore
 * reaches it through CheckRewardedUnity and the AdsUnity fallback of ChoseAdsRewarded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnityClient : AdsBase
{
    /// <summary>
    /// Set in Awake, so it refers to the last instance to wake.
    /// </summary>
    public static AdsUnityClient _instance;
    bool isCalledLoadVideo = false;

    AdsType adsType = AdsType.AdsUnity;
    public override bool isEnableBanner()
    {
        return false;
    }

    public override bool isEnableInter()
    {
        return false;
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

    public override void LoadInter()
    {
        
    }

    public override void ShowInter()
    {
        
    }
    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        string gameId = "YOUR_UNITY_GAME_ID";
        // Initialization runs only on supported platforms and only once.
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId);
        }
        Debug.Log("Ads: Unity rewarded Ads intialized " + Advertisement.isInitialized);
    }

    public override bool isHadRewarded()
    {
        return Advertisement.IsReady();
    }

    public override void LoadRewarded()
    {
    }

    /// <summary>
    /// Shows with no options, so no result reaches the controller.
    /// </summary>
    public void ShowInters()
    {
        Debug.Log("Ads: Call Show Inters Unity!");
        Advertisement.Show();
    }

    public override void ShowRewarded()
    {
        Debug.Log("Ads: Call Show Rewarded Unity!");
        ShowOptions opt = new ShowOptions();
        opt.resultCallback = AdCallbackhanler;
        // When no ad is ready nothing is shown and no callback fires, so OnRewarded_Closed is not
        // raised for this call.
        if (Advertisement.IsReady())
        {
            Advertisement.Show(opt);
        }
    }

    public override void SetIdAds(Dictionary<AdsIDType, string> ids)
    {
    }
    private void AdCallbackhanler(ShowResult result)
    {
        // Finished reports the reward and then the close; Skipped and Failed report only the
        // close.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ads: Rewarded Unity rewarded!");
                MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Rewarded();
                MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Closed();
                break;
            case ShowResult.Skipped:
                MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Closed();
                break;
            case ShowResult.Failed:
                MonoSingleton<AdsController2>.Instance.Callback_Rewarded_Closed();
                break;
        }
    }
}
