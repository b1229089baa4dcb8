/// <summary>
/// The ad networks AdsController2 can register. AdsAdmob is first, so a client that never sets its
/// type reports as AdMob.
/// </summary>
public enum AdsType
{
    AdsAdmob,
    AdsFAN,
    AdsAdx,
    AdsUnity,
    AdsMOG,
    AdsApplovin
}

/// <summary>
/// The kinds of ad unit id a network client reads in SetIdAds.
/// </summary>
public enum AdsIDType
{
    Banner,
    Inter,
    Reward
}

/// <summary>
/// What a rewarded video is watched for.
/// </summary>
public enum AdsNameSpace
{
    Gift
}
