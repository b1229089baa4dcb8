/*
 * Routes interstitial, rewarded and banner requests to one of several registered AdsBase network
 * clients, and turns their callbacks into static events for game code. Start fills a
 * type-to-client map from the inspector array. SetIDAds needs that map: it hands each client its
 * ids, picks the preferred network and starts the first loads. Each client reports back through
 * the Callback_ methods. A failed load adds that network to a failed list, and the Chose methods
 * then pick the preferred network, else the first enabled one not yet failed, else a fixed
 * fallback. Loading and loaded flags stop the controller from requesting a second interstitial or
 * rewarded ad while one is loading or held.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsController2 : MonoSingleton<AdsController2>
{
    public static event InterstitialEvent OnInterstitial_Closed;
    public static event RewardedEvent OnRewarded_Loaded;
    public static event RewardedEvent OnRewarded_Closed;
    public static event RewardedEvent OnRewarded_Rewarded;
    private int idMode;
    public static string idDeviceTest = string.Empty;
    private AdsType typeMode;
    /// <summary>
    /// Dictionary.Add in Start throws if two registry entries share the same type.
    /// </summary>
    private Dictionary<AdsType, AdsBase> _listAds = new Dictionary<AdsType, AdsBase>();
    /// <summary>
    /// Networks whose interstitial load failed. Only Add touches this list, so a failed network
    /// stays out of the first two tiers of ChoseAdsInter for the rest of the run.
    /// </summary>
    private List<AdsType> _listInterFailed = new List<AdsType>();
    private List<AdsType> _listRewardFailed = new List<AdsType>();
    public AdsRegistryPair[] _adsRegister;
    internal bool isLoadingInter;
    internal bool isLoadedInter;
    private AdsBase _loadedInter;
    internal bool isLoadingReward;
    internal bool isLoadedReward;
    private AdsBase _loadedVideo;
    /// <summary>
    /// Set by ShowInterAsync(true) when nothing is loaded; Callback_Inter_Load_Successed then shows
    /// the ad as soon as it arrives.
    /// </summary>
    private bool isAsyncInter;
    /// <summary>
    /// Status text for the last show attempt: the showing client's ToString, or "start load" or
    /// "loading" when nothing was ready.
    /// </summary>
    internal string interAds;
    internal string rewardAds;
    public delegate void InterstitialEvent();
    public delegate void RewardedEvent();

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        for (int i = 0; i < _adsRegister.Length; i++)
        {
            if (_adsRegister[i].adsBase != null)
            {
                // Entries with no client are skipped, so a type can sit in the inspector array
                // without being usable.
                _listAds.Add(_adsRegister[i].type, _adsRegister[i].adsBase);
            }
        }
    }
    // Inter Calback
    public void Callback_Inter_Closed()
    {
        OnInterstitial_Closed();
        // ShowInter already cleared isLoadedInter, so this requests the next ad. The FAN and MOG
        // clients reload before calling here, so if the same client is chosen again its own guard
        // turns this into a no-op.
        LoadInter();
    }
    public void Callback_Inter_Load_Successed(AdsType adsType)
    {
        isLoadingInter = false;
        isLoadedInter = true;
        // The client that loaded is kept, so ShowInter uses it even if the network choice would
        // differ by the time of the show.
        _loadedInter = _listAds[adsType];
        if (isAsyncInter)
        {
            // doi quang cao load xong thi tu dong chay quang cao luon
            isAsyncInter = false;
            ShowInter();
        }
    }

    public void Callback_Inter_Load_Failed(AdsType adsType)
    {
        isLoadingInter = false;
        isLoadedInter = false;
        // Marking the type failed makes the LoadInter below choose another network. With typeMode
        // AdsFAN and FAN failing, the list becomes [AdsFAN] and ChoseAdsInter returns the first
        // other enabled, unfailed client.
        _listInterFailed.Add(adsType);
        LoadInter();
    }

    // Rewarded callback
    public void Callback_Rewarded_Loaded(AdsType adsType)
    {
        isLoadingReward = false;
        isLoadedReward = true;
        _loadedVideo = _listAds[adsType];
        OnRewarded_Loaded();
    }

    public void Callback_Rewarded_LoadFailed(AdsType adsType)
    {
        isLoadingReward = false;
        isLoadedReward = false;
        _listRewardFailed.Add(adsType);
        LoadRewarded();
    }
    /// <summary>
    /// Relies on Start having filled _listAds first. Registered types missing from idConfigAds keep
    /// whatever ids their clients already had.
    /// </summary>
    internal void SetIDAds(IDictionary<AdsType, Dictionary<AdsIDType, string>> idConfigAds, int idMode)
    {
        Debug.Log("Set ID Ads");
        foreach (AdsType adtype in _listAds.Keys)
        {
            if (idConfigAds.ContainsKey(adtype))
            {
                _listAds[adtype].SetIdAds(idConfigAds[adtype]);
            }
        }
        // mac dinh
        this.idMode = idMode;
        Debug.Log(idMode + " Starter ID Mode");
        // Maps the numeric mode to the preferred network: 2 gives AdsFAN and 6 gives AdsApplovin,
        // while 0, negatives or anything above 6 fall back to AdsAdmob.
        switch (idMode)
        {
            case 1:
                typeMode = AdsType.AdsAdmob;
                break;
            case 2:
                typeMode = AdsType.AdsFAN;
                break;
            case 3:
                typeMode = AdsType.AdsAdx;
                break;
            case 4:
                typeMode = AdsType.AdsUnity;
                break;
            case 5:
                typeMode = AdsType.AdsMOG;
                break;
            case 6:
                typeMode = AdsType.AdsApplovin;
                break;
            default:
                typeMode = AdsType.AdsAdmob;
                break;
        }
        // Loads start only after typeMode is set, because the Chose methods read it.
        LoadInter();
        LoadRewarded();
    }
    public void Callback_Rewarded_Rewarded()
    {
        OnRewarded_Rewarded();
    }
    public void Callback_Rewarded_Closed()
    {
        OnRewarded_Closed();
    }
    public void ShowBanner()
    {
        // mac dinh
        ChoseAdsBanner().ShowBanner();
    }
    public void HideBanner()
    {
        // mac dinh
        ChoseAdsBanner().HideBanner();
    }

    // INTER
    public void LoadInter()
    {
        // A call while a load is running or an ad is held does nothing.
        if (isLoadedInter || isLoadingInter)
        {
            return;
        }
        // When offline no flag changes, so a later call can try again.
        if (MonoSingleton<BaseVG>.Instance.isHaveInternet)
        {
            // Set before the client call, so a result callback arriving during that call is not
            // overwritten afterwards.
            isLoadingInter = true;

            // mac dinh
            ChoseAdsInter().LoadInter();
        }
    }
    public void ShowInter()
    {
        // The flag is cleared before showing, so the same ad is not shown twice and the LoadInter
        // from the close callback can request a new one.
        if (isLoadedInter)
        {
            isLoadedInter = false;
            _loadedInter.ShowInter();
            interAds = _loadedInter.ToString();
        }
        else
        {
            // Raised at once when nothing is ready, so code waiting for the close event can carry
            // on without an ad.
            OnInterstitial_Closed();
            if (!isLoadingInter)
            {
                interAds = "start load";
                LoadInter();
            }
            else
            {
                interAds = "loading";
            }
        }
    }
    /// <summary>
    /// Unlike ShowInter, this raises no close event and leaves interAds unchanged when nothing is
    /// loaded.
    /// </summary>
    public void ShowInterAsync(bool isWait)
    {
        if (isWait)
        {
            if (isLoadedInter)
            {
                // true thi cho phep show luon
                isLoadedInter = false;
                isAsyncInter = false;
                _loadedInter.ShowInter();
            }
            else
            {
                if (!isLoadingInter)
                {
                    LoadInter();
                }
                // Set even when a load is already in flight, so that load's success triggers the
                // show.
                isAsyncInter = true;
            }
        }
        else
        {
            // huy bo viec show sau khi load xong
            isAsyncInter = false;
        }
    }

    // REWARDED
    public void LoadRewarded()
    {
        if (isLoadedReward || isLoadingReward)
        {
            return;
        }
        if (MonoSingleton<BaseVG>.Instance.isHaveInternet)
        {
            isLoadingReward = true;
            
            // mac dinh
            ChoseAdsRewarded().LoadRewarded();
        }
    }
    public void ShowRewarded()
    {
        // Three tiers: the rewarded ad the controller holds; else a ready Unity ad, which bypasses
        // the loaded flags; else OnRewarded_Closed at once plus a new load.
        if (isLoadedReward)
        {
            isLoadedReward = false;
            
            // mac dinh
            _loadedVideo.ShowRewarded();
            rewardAds = _loadedVideo.ToString();
        }
        else if (CheckRewardedUnity())
        {
            _listAds[AdsType.AdsUnity].ShowRewarded();
            rewardAds = _listAds[AdsType.AdsUnity].ToString();
        }
        else
        {
            OnRewarded_Closed();
            if (!isLoadingReward)
            {
                rewardAds = "start load";
                LoadRewarded();
            }
            else
            {
                rewardAds = "loading";
            }
        }
    }
    public bool CheckRewardedUnity()
    {
        if (_listAds.ContainsKey(AdsType.AdsUnity) && _listAds[AdsType.AdsUnity].isHadRewarded())
        {
            return true;
        }
        return false;
    }
    internal AdsBase ChoseAdsBanner()
    {
        // AdsAdmob must be registered, because it is returned without a check when the preferred
        // network is missing or has banners disabled.
        if (_listAds.ContainsKey(typeMode) && _listAds[typeMode].isEnableBanner())
        {
            return _listAds[typeMode];
        }
        return _listAds[AdsType.AdsAdmob];
    }
    /// <summary>
    /// Picks the preferred network if it is registered, interstitial-enabled and not failed.
    /// Otherwise it takes the first such client in the dictionary's enumeration order, and finally
    /// AdsAdmob even if that one failed. For example, typeMode AdsUnity, whose interstitials are
    /// disabled, goes straight to the loop.
    /// </summary>
    internal AdsBase ChoseAdsInter()
    {
        if (_listAds.ContainsKey(typeMode) && _listAds[typeMode].isEnableInter() && !_listInterFailed.Contains(typeMode))
        {
            return _listAds[typeMode];
        }
        // tien hanh do nurt thu toi khi no ok, khong loi (khong cho any lai)
        foreach (AdsType key in _listAds.Keys)
        {
            if (_listAds[key].isEnableInter() && !_listInterFailed.Contains(key))
            {
                return _listAds[key];
            }
        }
        return _listAds[AdsType.AdsAdmob];
    }
    /// <summary>
    /// Uses the same three tiers as ChoseAdsInter, checked against rewarded support and
    /// _listRewardFailed, with AdsUnity as the last fallback.
    /// </summary>
    internal AdsBase ChoseAdsRewarded()
    {
        if (_listAds.ContainsKey(typeMode) && _listAds[typeMode].isEnableRewarded() && !_listRewardFailed.Contains(typeMode))
        {
            return _listAds[typeMode];
        }
        // tien hanh do nurt thu toi khi no ok, khong loi (khong cho any lai)
        foreach (AdsType key in _listAds.Keys)
        {
            if (_listAds[key].isEnableRewarded() && !_listRewardFailed.Contains(key))
            {
                return _listAds[key];
            }
        }
        return _listAds[AdsType.AdsUnity];
    }
}
