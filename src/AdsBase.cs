/*
 * Defines the shared contract for ad-network clients: the loading and loaded flags each client
 * keeps, the ad unit ids set through SetIdAds, and the show, hide and load operations a controller
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AdsBase : MonoBehaviour
{
    public bool isLoadedBanner;
    public bool isReLoadInter;
    public bool isLoadingInter;
    public bool isLoadedInter;
    public bool isReLoadRewarded;
    public bool isLoadingRewarded;
    public bool isLoadedRewarded;
    
    internal string idBanner;
    internal string idInter;
    internal string idRewarded;

    public abstract void ShowBanner();
    public abstract void HideBanner();
    
    public abstract void LoadInter() ;
    public abstract void ShowInter();

    public abstract void LoadRewarded();
    public abstract void ShowRewarded();

    /// <summary>
    /// The default reports whether a loaded rewarded video is waiting to be shown; subclasses may
    /// override it.
    /// </summary>
    public virtual bool isHadRewarded()
    {
        return isLoadedRewarded;
    }
    
    public abstract bool isEnableBanner();
    public abstract bool isEnableInter();
    public abstract bool isEnableRewarded();
    

    public abstract void SetIdAds(Dictionary<AdsIDType, string> ids);
}
