// Stand-in for the Google Mobile Ads Unity plugin (outside code): an ad loads on the frame after its request, shows, reports its opening at once and, on the next frame, its reward (a video) and its close.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public static class MobileAds
    {
        /// <summary>The user's settings (consent) the ads are requested under, last given.</summary>
        public static Dictionary<string, string> UserSettings { get; private set; } = new Dictionary<string, string>();

        public static void SetUserSettings(Dictionary<string, string> settings)
        {
            UserSettings = new Dictionary<string, string>(settings);
            Debug.Log("MobileAds.SetUserSettings " + string.Join(",", settings));
        }
    }

    /// <summary>What every ad format does: load on request, show once, report its events.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Every ad shown so far (any format), by unit id, oldest first.</summary>
        public static readonly List<string> Shown = new List<string>();

        protected string unitId;
        bool loaded, showing, destroyed;
        int showId;

        public bool IsLoaded() => loaded;

        public string MediationAdapterClassName() => loaded || showing ? "com.google.ads.mediation.admob.AdMobAdapter" : null;

        protected void Request(string adUnitId)
        {
            unitId = adUnitId;
            showing = false;
            Debug.Log("GoogleMobileAds: " + GetType().Name + " requested " + adUnitId);
            AdsDriver.Later(() =>
            {
                if (destroyed) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>A full-screen ad plays to its end on the next frame unless the user closes it first.</summary>
        public void Show()
        {
            if (!loaded || destroyed) return;
            loaded = false;
            showing = true;
            int id = ++showId;
            Shown.Add(unitId);
            Debug.Log("GoogleMobileAds: " + GetType().Name + " shown " + unitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdsDriver.Later(() =>
            {
                if (!showing || id != showId) return;
                Ended();
                Close();
            });
        }

        /// <summary>Test hook: the user closes the ad on screen before its end.</summary>
        public void CloseEarly()
        {
            if (showing) Close();
        }

        protected virtual void Ended()
        {
        }

        void Close()
        {
            showing = false;
            Debug.Log("GoogleMobileAds: " + GetType().Name + " closed " + unitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = showing = false;
        }
    }

    public class BannerView : Ad
    {
        public bool Visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Request(unitId);
        public new void Show() => Visible = true;
        public void Hide() => Visible = false;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Request(unitId);
    }

    /// <summary>The one rewarded video of the app.</summary>
    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdCompleted;

        public void LoadAd(AdRequest request, string adUnitId) => Request(adUnitId);

        protected override void Ended()
        {
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }

    /// <summary>Delivers the ads' answers on later frames.</summary>
    internal sealed class AdsDriver : MonoBehaviour
    {
        static AdsDriver instance;
        readonly List<(int frame, Action act)> due = new List<(int, Action)>();

        internal static void Later(Action act)
        {
            if (instance == null)
            {
                var go = new GameObject("[GoogleMobileAds]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdsDriver>();
            }
            instance.due.Add((Time.frameCount, act));
        }

        void Update()
        {
            var now = due.FindAll(d => d.frame < Time.frameCount);
            due.RemoveAll(d => d.frame < Time.frameCount);
            foreach (var d in now) d.act();
        }
    }
}
