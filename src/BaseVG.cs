using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// The game's side of the ads and events: hands AdsController2 the ad unit ids of BaseGameSetting,
/// passes a rewarded video's reward or close back to the caller, and logs Facebook app events.
/// </summary>
public class BaseVG : MonoSingleton<BaseVG>
{
    /// <summary>
    /// The preferred network, as AdsController2.SetIDAds reads it: 1 AdMob, 2 FAN, 3 Adx, 4 Unity,
    /// 5 MOG.
    /// </summary>
    public int idMode = 1;

    public delegate void RewardedCallback();

    private RewardedCallback onRewarded;
    private RewardedCallback onClosed;
    private bool isRewarded;

    public bool isHaveInternet
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    void OnEnable()
    {
        AdsController2.OnInterstitial_Closed += Ignore;
        AdsController2.OnRewarded_Loaded += Ignore;
        AdsController2.OnRewarded_Rewarded += OnRewardedRewarded;
        AdsController2.OnRewarded_Closed += OnRewardedClosed;
    }

    void OnDisable()
    {
        AdsController2.OnInterstitial_Closed -= Ignore;
        AdsController2.OnRewarded_Loaded -= Ignore;
        AdsController2.OnRewarded_Rewarded -= OnRewardedRewarded;
        AdsController2.OnRewarded_Closed -= OnRewardedClosed;
    }

    void Start()
    {
        StartCoroutine(SetIDAds());
    }

    IEnumerator SetIDAds()
    {
        // AdsController2 registers its networks in its own Start; a frame later every Start has run.
        yield return null;
        var ids = new Dictionary<AdsType, Dictionary<AdsIDType, string>>();
        ids[AdsType.AdsAdmob] = IDs(BaseGameSetting.idAdmobBanner, BaseGameSetting.idAdmobInterstitial, BaseGameSetting.idAdmobRewarded);
        ids[AdsType.AdsAdx] = IDs(BaseGameSetting.idAdxBanner, BaseGameSetting.idAdxInterstitial, BaseGameSetting.idAdxRewarded);
        ids[AdsType.AdsMOG] = IDs(BaseGameSetting.idMOGBanner, BaseGameSetting.idMOGInterstitial, BaseGameSetting.idMOGRewarded);
        // BaseGameSetting holds no FAN banner or rewarded id.
        ids[AdsType.AdsFAN] = IDs(string.Empty, BaseGameSetting.idFANInterstitial, string.Empty);
        foreach (var pair in ids)
        {
            Debug.Log("Ads: ids for " + pair.Key + ": " + string.Join(", ", pair.Value.Values));
        }
        MonoSingleton<AdsController2>.Instance.SetIDAds(ids, idMode);
    }

    static Dictionary<AdsIDType, string> IDs(string banner, string inter, string reward)
    {
        var ids = new Dictionary<AdsIDType, string>();
        ids[AdsIDType.Banner] = banner;
        ids[AdsIDType.Inter] = inter;
        ids[AdsIDType.Reward] = reward;
        return ids;
    }

    /// <summary>
    /// onRewarded runs when the video rewards; onClosed when it closes without a reward, which is at
    /// once when nothing can be shown.
    /// </summary>
    public void ShowRewardedVideo(AdsNameSpace nameSpace, RewardedCallback onRewarded, RewardedCallback onClosed)
    {
        this.onRewarded = onRewarded;
        this.onClosed = onClosed;
        isRewarded = false;
        MonoSingleton<AdsController2>.Instance.ShowRewarded();
    }

    void OnRewardedRewarded()
    {
        isRewarded = true;
        if (onRewarded != null) onRewarded();
        onRewarded = null;
    }

    void OnRewardedClosed()
    {
        if (!isRewarded && onClosed != null) onClosed();
        onRewarded = null;
        onClosed = null;
    }

    void Ignore()
    {
    }

    public static void LogEvent(string title, string level)
    {
        SocialManager.Instance.sendEvenLogFb(title, level);
    }

    public static void LogEvent(string name)
    {
        FB.LogAppEvent(name);
    }
}
