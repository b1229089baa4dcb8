using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using Facebook.Unity;

/// <summary>
/// Keeps one persistent scene object that starts the Facebook SDK, logs app events to it and pauses
/// game time while Facebook hides the game.
/// </summary>
public class SocialManager : MonoBehaviour {
    private static SocialManager _instance;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardvideo;

    AdPosition banner_position;
    /// <summary>
    /// Lazily finds an instance in the loaded scenes when none is cached; this can still return
    /// null if no SocialManager exists.
    /// </summary>
    public static SocialManager Instance {
        get {
            if(_instance==null) {
                _instance = GameObject.FindObjectOfType<SocialManager>();
            }
            return _instance;
        }
	}
 
	#region ADMOB_PARAM
	string admobBanner;
    string admobFull;
    string admobReward;
    string onesignalID;
    string projectNumber;

    List<string> listTestDevice = new List<string>();
	bool _isInit;

    #endregion
	
	void Awake ()
	{				
		// A second copy destroys its whole GameObject, so the first instance survives scene loads
		// as the only one.
		if(_instance != null && _instance != this)
			GameObject.Destroy(this.gameObject);
		else {
			if(!_isInit)
			{				
				DontDestroyOnLoad(this.gameObject);
				_instance = this;

				listTestDevice.Add("TEST_DEVICE_ID_1");
				listTestDevice.Add("TEST_DEVICE_ID_2");
				listTestDevice.Add("TEST_DEVICE_ID_3");
				listTestDevice.Add("TEST_DEVICE_ID_4");

                _isInit = true;

			}	
		} 
    }
	void Start ()
	{	
		// Init is asynchronous; InitCallback runs when it completes, and OnHideUnity runs whenever
		// the SDK hides or shows the game.
		FB.Init(InitCallback, OnHideUnity);
		if(onesignalID != string.Empty && projectNumber != string.Empty)
		{
        }   
    }

	private void InitCallback ()
	{
		// App activation is sent only when the SDK actually finished initializing.
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }

    public void sendEvenLogFb(String title, String level)
    {
        Debug.Log("sendEvenLogFb "+title);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters ["fb_content_id"] = title;
        parameters ["fb_level"] = level;

        // Logs the standard achieved-level event with no value to sum, carrying the title and
        // level as parameters.
        FB.LogAppEvent(AppEventName.AchievedLevel, null, parameters);
    }

    public void appevents_stage(string stage)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["CountClick"] = stage;

        // Sends a custom event whose CountClick parameter carries the given stage string.
        FB.LogAppEvent("Click Hint", null, parameters);
    }

    /// <summary>
    /// A timeScale of 0 freezes scaled time while the game is hidden, and 1 restores normal speed
    /// once it is shown again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
