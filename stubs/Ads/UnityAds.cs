// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), with no ad server: supported, ready
// once initialised, and every shown video reports Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Advertisement()
        {
            Application.quitting += () =>
            {
                isInitialized = false;
                isSupported = true;
            };
        }

        /// <summary>Whether the device supports Unity Ads; a host may say it does not.</summary>
        public static bool isSupported { get; set; } = true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("[UnityAds] initialised '" + gameId + "'");
        }

        public static bool IsReady() { return isInitialized; }

        public static void Show() { Show(null); }

        public static void Show(ShowOptions options)
        {
            Debug.Log("[UnityAds] video shown");
            if (options?.resultCallback != null) Engine.Later(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
