/*
 * Drives the ad controller of a started host and checks three things: its log lines, its
 * isLoadedInter and isLoadedReward flags, and the client types its choice methods return. Tests
 * usually start offline so nothing is loaded, hand ids out with SetIDAds and a mode number, and
 * let loads, shows and closes finish through host.Wait. The controller's events are static and
 * outlive each host, so handlers are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
    AdsController2 Ads { get { return host.scene.ads; } }

    /// <summary>Starts with no internet, so no ad is loaded, then comes online.</summary>
    void StartOffline(Action<Scene> setup = null)
    {
        Start(s =>
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            setup?.Invoke(s);
        });
        // Coming online only after Start returns means the start-up loads ran offline but later
        // ones can succeed; TakeLog drops the start-up lines so tests see only what follows.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        TakeLog();
    }

    static Dictionary<AdsIDType, string> Ids(string banner, string inter, string reward)
    {
        return new Dictionary<AdsIDType, string> { { AdsIDType.Banner, banner }, { AdsIDType.Inter, inter }, { AdsIDType.Reward, reward } };
    }

    /// <summary>
    /// Counts whole trimmed lines, so repeats are counted and not just found; Trim also drops a
    /// carriage return left by splitting on newlines. Lines 'x', ' x' and 'xy' give 2 for 'x'.
    /// </summary>
    static int Count(string log, string line) { return log.Split('\n').Count(l => l.Trim() == line); }

    [Fact]
    public void StartUpHandsEachNetworkItsIdsAndLoadsOnAdmob()
    {
        Start();
        var log = TakeLog();
        var networks = Ads._adsRegister.ToDictionary(p => p.type, p => p.adsBase);

        Assert.Equal("YOUR_ADMOB_REWARDED_ID", networks[AdsType.AdsAdmob].idRewarded);
        Assert.Equal("YOUR_ADX_BANNER_ID", networks[AdsType.AdsAdx].idBanner);
        Assert.Equal("YOUR_MOG_INTERSTITIAL_ID", networks[AdsType.AdsMOG].idInter);
        Assert.Equal("YOUR_FAN_INTERSTITIAL_ID", networks[AdsType.AdsFAN].idInter);
        Assert.Contains("Ads: Call Load inter Admob id:YOUR_ADMOB_INTERSTITIAL_ID", log);
        Assert.Contains("Ads: Call Load Rewarded Admob id:YOUR_ADMOB_REWARDED_ID", log);
        Assert.True(Ads.isLoadedInter && Ads.isLoadedReward);
    }

    /// <summary>
    /// Each row gives a mode, the network named in the inter load line, and the client types that
    /// ChoseAdsInter and ChoseAdsRewarded return. Mode 2 gets the interstitial from FAN but the
    /// rewarded ad from Admob; mode 4 gets Admob and the Unity client.
    /// </summary>
    [Theory]
    [InlineData(2, "FAN", typeof(AdsFANClient), typeof(AdsAdmobClient))]
    [InlineData(3, "Adx", typeof(AdsAdxClient), typeof(AdsAdxClient))]
    [InlineData(4, "Admob", typeof(AdsAdmobClient), typeof(AdsUnityClient))]
    [InlineData(5, "MOG", typeof(AdsMOGClient), typeof(AdsMOGClient))]
    [InlineData(7, "Admob", typeof(AdsAdmobClient), typeof(AdsAdmobClient))]
    public void ModePicksThePreferredNetworkWhereItServesThatKind(int mode, string interName, Type inter, Type rewarded)
    {
        Start(s => s.baseVG.idMode = mode);

        Assert.Contains("Ads: Call Load inter " + interName + " id:", TakeLog());
        Assert.IsType(inter, Ads.ChoseAdsInter());
        Assert.IsType(rewarded, Ads.ChoseAdsRewarded());
    }

    [Fact]
    public void AFailedLoadPassesToTheNextNetworkThatCan()
    {
        StartOffline();
        var ids = new Dictionary<AdsType, Dictionary<AdsIDType, string>>
        {
            { AdsType.AdsAdmob, Ids("b", "admob-inter", "admob-reward") },
            { AdsType.AdsAdx, Ids("b", string.Empty, string.Empty) },
        };
        // Mode 3 prefers Adx, whose inter and rewarded ids are empty here; both Adx loads are
        // expected to fail, and Admob is expected to load both kinds within the wait.
        Ads.SetIDAds(ids, 3);
        host.Wait(1);

        var log = TakeLog();
        Assert.Contains("Ads: Callback Inter Adx load failed! Invalid ad unit id", log);
        Assert.Contains("Ads: Callback Rewarded Adx load failed! Invalid ad unit id", log);
        Assert.Contains("Ads: Callback Inter Admob load Successed!", log);
        Assert.Contains("Ads: Callback Rewarded Admob load Successed!", log);
        Assert.True(Ads.isLoadedInter && Ads.isLoadedReward);
        Assert.IsType<AdsAdmobClient>(Ads.ChoseAdsInter());
    }

    [Fact]
    public void InterstitialShowsClosesAndReloadsAndWithNothingLoadedClosesAtOnce()
    {
        int closed = 0;
        AdsController2.InterstitialEvent onClosed = () => closed++;
        AdsController2.OnInterstitial_Closed += onClosed;
        try
        {
            StartOffline();
            // Nothing is loaded after the offline start, so the close event is expected at once,
            // with interAds set to 'start load'.
            Ads.ShowInter();
            Assert.Equal(1, closed);
            Assert.Equal("start load", Ads.interAds);

            host.Wait(1);
            Assert.True(Ads.isLoadedInter);
            Ads.ShowInter();
            Assert.Contains("[GoogleMobileAds] interstitial shown 'YOUR_ADMOB_INTERSTITIAL_ID'", TakeLog());
            // After a real show, the close arrives only when host.Wait advances time, and the
            // interstitial is loaded again after it.
            Assert.Equal(1, closed);
            host.Wait(1);
            Assert.Equal(2, closed);
            Assert.True(Ads.isLoadedInter);
        }
        finally
        {
            AdsController2.OnInterstitial_Closed -= onClosed;
        }
    }

    /// <summary>
    /// With nothing loaded, ShowInterAsync(true) asks for a show when the pending load arrives; a
    /// call with false before the wait withdraws it, so that row expects none.
    /// </summary>
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void ShowInterAsyncShowsWhenTheLoadArrivesUnlessCancelled(bool cancel, int shown)
    {
        StartOffline();
        Ads.ShowInterAsync(true);
        if (cancel) Ads.ShowInterAsync(false);
        host.Wait(1);

        Assert.Equal(shown, Count(TakeLog(), "[GoogleMobileAds] interstitial shown 'YOUR_ADMOB_INTERSTITIAL_ID'"));
    }

    [Theory]
    [InlineData(3, "YOUR_ADX_BANNER_ID")]
    [InlineData(2, "YOUR_ADMOB_BANNER_ID")]
    public void BannerShowsAndHidesOnThePreferredNetworkOrElseAdmob(int mode, string id)
    {
        // Mode 3 is expected to put the banner on the Adx id, and mode 2, which prefers FAN, on
        // the Admob id. Showing is logged after a short wait, hiding at once.
        Start(s => s.baseVG.idMode = mode);
        TakeLog();

        Ads.ShowBanner();
        host.Wait(0.1f);
        Assert.Contains("[GoogleMobileAds] banner shown '" + id + "'", TakeLog());
        Ads.HideBanner();
        Assert.Contains("[GoogleMobileAds] banner hidden '" + id + "'", TakeLog());
    }

    [Fact]
    public void RewardedVideoRewardsTheCallerAndReloadsAfterItCloses()
    {
        Start();
        int rewarded = 0, closed = 0;
        // The call uses up the loaded rewarded ad; after the wait only the reward callback has
        // run.
        host.scene.baseVG.ShowRewardedVideo(AdsNameSpace.Gift, () => rewarded++, () => closed++);
        Assert.False(Ads.isLoadedReward);

        host.Wait(1);
        Assert.Equal(1, rewarded);
        Assert.Equal(0, closed);
        var log = TakeLog();
        // The log still holds the start-up loads, so LastIndexOf picks the reload, which must come
        // after the close line.
        Assert.True(log.IndexOf("Ads: Rewarded Admob closed!") < log.LastIndexOf("Ads: Call Load Rewarded Admob"));
        Assert.True(Ads.isLoadedReward);
    }

    [Theory]
    [InlineData(false, 0, 1)]
    [InlineData(true, 1, 0)]
    public void WithNothingLoadedUnityAdsServesTheVideoElseItClosesAtOnce(bool unityReady, int rewardedAfter, int closedAtOnce)
    {
        // Set in setup, before the first frame. When unsupported, the close callback runs at once,
        // rewardAds reads 'start load' and Admob loads in the wait. When supported, the Unity
        // client plays the video, which rewards once and leaves isLoadedReward false.
        StartOffline(s => Advertisement.isSupported = unityReady);
        int rewarded = 0, closed = 0;
        host.scene.baseVG.ShowRewardedVideo(AdsNameSpace.Gift, () => rewarded++, () => closed++);
        Assert.Equal(closedAtOnce, closed);
        Assert.Equal(unityReady ? "AdsUnity (AdsUnityClient)" : "start load", Ads.rewardAds);

        host.Wait(1);
        Assert.Equal(rewardedAfter, rewarded);
        Assert.Equal(closedAtOnce, closed);
        Assert.Equal(!unityReady, Ads.isLoadedReward);
    }

    [Theory]
    [InlineData(ShowResult.Finished, 1, 0)]
    [InlineData(ShowResult.Skipped, 0, 1)]
    [InlineData(ShowResult.Failed, 0, 1)]
    public void UnityAdsRewardsOnlyAFinishedVideo(ShowResult result, int rewardedExpected, int closedExpected)
    {
        StartOffline();
        int rewarded = 0, closed = 0;
        host.scene.baseVG.ShowRewardedVideo(AdsNameSpace.Gift, () => rewarded++, () => closed++);
        var unity = Ads._adsRegister.Single(p => p.type == AdsType.AdsUnity).adsBase;
        // Invokes the Unity client's non-public callback by reflection with the chosen result, as
        // if the video had ended that way; only Finished is expected to reward, and the other
        // results reach the close callback.
        unity.GetType().GetMethod("AdCallbackhanler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(unity, new object[] { result });
        host.Wait(1);

        Assert.Equal(rewardedExpected, rewarded);
        Assert.Equal(closedExpected, closed);
    }

    [Fact]
    public void FanClientReloadsOnceAfterAFailedLoad()
    {
        StartOffline();
        // FAN alone gets ids, both empty, under mode 2; each kind should fail, reload once, fail
        // again and then load on Admob.
        var ids = new Dictionary<AdsType, Dictionary<AdsIDType, string>> { { AdsType.AdsFAN, Ids(null, string.Empty, string.Empty) } };
        Ads.SetIDAds(ids, 2);
        host.Wait(1);

        var log = TakeLog();
        Assert.Equal(1, Count(log, "Ads: Reload Inter FAN!"));
        Assert.Equal(2, Count(log, "Ads: Callback Inter FAN load failed! Invalid placement id"));
        Assert.Equal(1, Count(log, "Ads: Reload Reward FAN!"));
        Assert.Equal(2, Count(log, "Ads: Callback Reward FAN load failed! Invalid placement id"));
        Assert.Contains("Ads: Callback Inter Admob load Successed!", log);
        Assert.Contains("Ads: Callback Rewarded Admob load Successed!", log);
        Assert.True(Ads.isLoadedInter && Ads.isLoadedReward);
    }

    [Fact]
    public void WithFanPreferredTheInterstitialShowsOnFanAndItsCloseReachesTheCaller()
    {
        int closed = 0;
        AdsController2.InterstitialEvent onClosed = () => closed++;
        AdsController2.OnInterstitial_Closed += onClosed;
        try
        {
            // Mode 2 prefers FAN, whose interstitial loads during Start. After the first show
            // closes, ShowInterAsync waits for the next load; the log, not taken since Start,
            // holds both FAN shows.
            Start(s => s.baseVG.idMode = 2);
            Assert.True(Ads.isLoadedInter);
            Ads.ShowInter();
            host.Wait(0.1f);
            Assert.Equal(1, closed);

            Ads.ShowInterAsync(true);
            host.Wait(1);
            Assert.Equal(2, Count(TakeLog(), "[AudienceNetwork] interstitial shown 'YOUR_FAN_INTERSTITIAL_ID'"));
        }
        finally
        {
            AdsController2.OnInterstitial_Closed -= onClosed;
        }
    }

    [Fact]
    public void FanRewardedVideoReportsItsRewardAndARewardedClose()
    {
        int rewarded = 0, rewardedClosed = 0, interClosed = 0;
        AdsController2.RewardedEvent onRewarded = () => rewarded++;
        AdsController2.RewardedEvent onRewardedClosed = () => rewardedClosed++;
        AdsController2.InterstitialEvent onInterClosed = () => interClosed++;
        AdsController2.OnRewarded_Rewarded += onRewarded;
        AdsController2.OnRewarded_Closed += onRewardedClosed;
        AdsController2.OnInterstitial_Closed += onInterClosed;
        try
        {
            StartOffline();
            var ids = new Dictionary<AdsType, Dictionary<AdsIDType, string>> { { AdsType.AdsFAN, Ids(null, "fan-inter", "fan-reward") } };
            Ads.SetIDAds(ids, 2);
            host.Wait(1);
            // Shown on the FAN client directly; each static rewarded event fires once and the
            // interstitial close never does, so a rewarded close is not reported as an
            // interstitial one.
            var fan = Ads._adsRegister.Single(p => p.type == AdsType.AdsFAN).adsBase;
            Assert.True(fan.isLoadedRewarded);

            fan.ShowRewarded();
            host.Wait(1);
            Assert.Equal(1, rewarded);
            Assert.Equal(1, rewardedClosed);
            Assert.Equal(0, interClosed);
        }
        finally
        {
            AdsController2.OnRewarded_Rewarded -= onRewarded;
            AdsController2.OnRewarded_Closed -= onRewardedClosed;
            AdsController2.OnInterstitial_Closed -= onInterClosed;
        }
    }
}
