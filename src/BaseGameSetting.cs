/*
 * Compile-time string constants: banner, interstitial and rewarded unit ids for the Admob, Adx and
 * MOG networks, an AppLovin SDK key, one FAN interstitial id, and a server address with game and
 * mode identifiers.
 */
using UnityEngine;
public class BaseGameSetting
{
    public const string idAdmobBanner = "YOUR_ADMOB_BANNER_ID";
    public const string idAdmobInterstitial = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string idAdmobRewarded = "YOUR_ADMOB_REWARDED_ID";
    //
    public const string idAdxBanner = "YOUR_ADX_BANNER_ID";
    public const string idAdxInterstitial = "YOUR_ADX_INTERSTITIAL_ID";
    public const string idAdxRewarded = "YOUR_ADX_REWARDED_ID";
    //
    public const string idMOGBanner = "YOUR_MOG_BANNER_ID";
    public const string idMOGInterstitial = "YOUR_MOG_INTERSTITIAL_ID";
    public const string idMOGRewarded = "YOUR_MOG_REWARDED_ID";
    // Applovin Key + iOS SDK Key
    public const string ApplovinKey = "YOUR_APPLOVIN_SDK_KEY";
    // FAN Segment
    public const string idFANInterstitial = "YOUR_FAN_INTERSTITIAL_ID";
    
    // Server configs
    public const string _urlServer = "http://ads-config.example";
    /// <summary>
    /// The server game and mode identifiers are stored as strings rather than numbers.
    /// </summary>
    public const string _gameIDServer = "33";
    public const string _modeIDServer = "35";
}
