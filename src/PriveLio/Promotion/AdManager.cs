using System;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{
    /// <summary>
    /// Makes and loads the ads the configuration orders, and shows them: the video on request, an
    /// interstitial where a zone of the configuration asks for one.
    /// </summary>
    public class AdManager
    {
        public enum AdType
        {
            BANNER,
            INTERSTITIAL,
            VIDEO
        }

        private static Banner banner;
        private static Interstitial interstitial;
        private static Video video;
        private static float lastInterstitialTime;
        private static float skipUntil;

        public static Configuration Config { get; private set; }

        /// <summary>
        /// Set when a video opens, so that the return to the app is known to come from the ad.
        /// </summary>
        public bool VideoAdShown { get; set; }

        /// <summary>
        /// Reads the configuration and, when it validates, makes and loads the first banner,
        /// interstitial and video it orders (ads made before are destroyed first).
        /// </summary>
        public static void Initialize()
        {
            if (banner != null) banner.Destroy();
            if (interstitial != null) interstitial.Destroy();
            if (video != null) video.Destroy();
            banner = null;
            interstitial = null;
            video = null;
            lastInterstitialTime = Time.realtimeSinceStartup;
            skipUntil = 0f;

            Config = Configuration.GetConfig();
            string valid = Config.Validate();
            if (valid != "success")
            {
                Debugger.LogError("AdManager.Initialize : " + valid);
                return;
            }

            Order order = First(AdType.BANNER);
            if (order != null)
            {
                banner = Banner.Create(order.adNetwork, order.primaryKey);
                banner.Initialize();
                banner.Load();
            }
            order = First(AdType.INTERSTITIAL);
            if (order != null)
            {
                interstitial = Interstitial.Create(order.adNetwork, order.primaryKey, order.placementID);
                interstitial.Initialize();
                interstitial.Load();
            }
            order = First(AdType.VIDEO);
            if (order != null)
            {
                video = Video.Create(order.adNetwork, order.primaryKey, order.placementID);
                video.Initialize();
                video.Load(null);
            }
        }

        private static Order First(AdType type)
        {
            List<Order> orders = Config.GetOrdersByFilter(type);
            return orders == null ? null : orders[0];
        }

        public static bool IsPossibleToShowVideo()
        {
            return video != null && video.IsLoaded;
        }

        /// <summary>
        /// Plays the video (after delay seconds); onClosed hears whether it was watched to the end.
        /// </summary>
        public static void ShowVideo(string zone, Action<bool> onClosed, float delay = 0f)
        {
            if (delay > 0f)
            {
                TaskManager.DoSecondsAfter(() => video.Show(zone, onClosed), delay);
                return;
            }
            video.Show(zone, onClosed);
        }

        /// <summary>
        /// True when a zone names this scene and this way (in or out), an interstitial is loaded,
        /// no skip window runs, and the zone's interval has passed since the last interstitial (or
        /// since the start).
        /// </summary>
        public static bool IsPossibleToShowInterstitial(string zone, bool isEnter)
        {
            if (interstitial == null || !interstitial.IsLoaded || Time.realtimeSinceStartup < skipUntil)
            {
                return false;
            }
            InterstitialZone found = Config.GetZoneByCondition(zone, isEnter);
            return found != null && Time.realtimeSinceStartup - lastInterstitialTime >= found.Interval;
        }

        public static void ShowInterstitial(string zone, bool isEnter, Action<bool> onClosed)
        {
            lastInterstitialTime = Time.realtimeSinceStartup;
            interstitial.Show(zone, null, onClosed);
        }

        /// <summary>
        /// No interstitial shows for the next seconds.
        /// </summary>
        public static void SkipInterstitial(float seconds)
        {
            skipUntil = Time.realtimeSinceStartup + seconds;
        }
    }
}
