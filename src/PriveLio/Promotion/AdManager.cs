using System;
using UnityEngine;

namespace PriveLio.Promotion
{
    /// <summary>
    /// Rewarded videos through the platform ad SDK (SDKManager), and the window in which
    /// interstitials are skipped.
    /// </summary>
    public static class AdManager
    {
        private const string VIDEO_PLACEMENT = "videoReward";

        private static float skipInterstitialUntil;

        public static bool IsPossibleToShowVideo()
        {
            return SDKManager.IsAdReady(VIDEO_PLACEMENT);
        }

        /// <summary>
        /// The callback hears whether the video was watched to the end.
        /// </summary>
        public static void ShowVideo(string placement, Action<bool> callback)
        {
            SDKManager.ShowVideo(placement, callback);
        }

        /// <summary>
        /// No interstitial is shown for that many seconds from now.
        /// </summary>
        public static void SkipInterstitial(float seconds)
        {
            skipInterstitialUntil = Time.time + seconds;
        }
    }
}
