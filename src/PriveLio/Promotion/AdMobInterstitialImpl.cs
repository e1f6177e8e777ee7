/*
 * Drives a Google Mobile Ads InterstitialAd through the Interstitial base class using an
 * Interstitial.Status value. Initialize only sets Init. Load runs while status is None or Init; it
 * builds a fresh ad on every call, hooks its events and requests it, and load results go to
 * admanagerCallback.OnAdLoad. Show logs an impression, saves the audio pause state, zone and time,
 * stores the shown and close callbacks and displays the ad. Closing restores audio, calls the
 * close callback with true and starts the next Load at once, so an ad is always being fetched
 * after one is seen.
 */
using PriveLio.Promotion;
using PriveLio.Diagnostics;
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace PriveLio.Promotion
{
    public class AdMobInterstitialImpl : Interstitial
    {
        private InterstitialAd admob = null;
        private string interstitialKey;
        private string[] placementID;
        private bool didClicked = false;
        private string networkAdapterName;    // AdMobNetworkAdapter 이름
        private string networkInConfig;       // network in config (admob, google, etc)
        private string adNetwork = "admob";
        private float showInvokeTime;
        private string targetZone;
        private bool alBak;

        /// <summary>
        /// Starts at None; Load already accepts None, so Initialize is not needed before the first
        /// Load.
        /// </summary>
        private Interstitial.Status status = Interstitial.Status.None;
        public AdMobInterstitialImpl(string key) : base()
        {
            interstitialKey = key;
            placementID = new string[1];
            placementID[0] = "none";
            networkInConfig = "admob";
            adNetwork = "admob";
        }

        public AdMobInterstitialImpl(string key, string[] pID) : base()
        {
            interstitialKey = key;
            placementID = pID;
            networkInConfig = "admob";
            adNetwork = "admob";
        }

        public override void Initialize()
        {
            Debugger.Log("AdMobInterstitialImpl] OnInit()");         
            status = Interstitial.Status.Init;
        }

        public override bool IsLoadedImpl()
        {
            return (status == Interstitial.Status.Loaded);
        }

        public override bool IsLoadableImpl()
        {
            // None and Init both allow a Load; Loading, Loaded and Show block it.
            return (status <= Interstitial.Status.Init);
        }

        public override void Destroy()
        {
            if (admob != null)
                admob.Destroy();
            admob = null;
            status = Interstitial.Status.None;
        }


        public override void Load(Action<bool> adManagerLoadCallback = null)
        {
            if (IsLoadable == false)
                return;
            // A null callback keeps the one stored earlier, so the automatic reload after a close
            // still reports to the first caller.
            if (adManagerLoadCallback != null)
                admanagerCallback.OnAdLoad = adManagerLoadCallback;
            // An AdMob interstitial shows once, so each load makes a new one.
            if (admob != null)
                admob.Destroy();
            admob = new InterstitialAd(interstitialKey);
            admob.OnAdLoaded += (sender, args) =>
            {
                status = Interstitial.Status.Loaded;
                // The mediation adapter name is saved here for the impression log written in Show.
                networkAdapterName = admob.MediationAdapterClassName();
                if (admanagerCallback.OnAdLoad != null)
                    admanagerCallback.OnAdLoad(true);
            };
            admob.OnAdFailedToLoad += (sender, args) =>
            {
                // A failed load returns to Init, so a later Load is allowed.
                status = Interstitial.Status.Init;
                if (admanagerCallback.OnAdLoad != null)
                    admanagerCallback.OnAdLoad(false);
            };
            admob.OnAdOpening += (sender, args) =>
            {
                if (admanagerCallback.OnAdShown != null)
                    admanagerCallback.OnAdShown();
            };
            admob.OnAdLeavingApplication += (sender, args) => didClicked = true;
            admob.OnAdClosed += OnAdClosed;
            // Status becomes Loading before the request, so repeated Load calls are refused until
            // the ad loads or fails.
            status = Interstitial.Status.Loading;
            admob.LoadAd(new AdRequest.Builder().Build());
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            Debugger.Log("AdMobInterstitialImpl] OnAdClosed");
            // Restores the pause state that Show saved in alBak.
            AudioListener.pause = alBak;
            // Init must be set before the Load below, or IsLoadable would refuse it.
            status = Interstitial.Status.Init;
            if (admanagerCallback.OnAdClosed != null)
                admanagerCallback.OnAdClosed(true);
            // Load is called with no callback, so the OnAdLoad stored earlier is kept.
            Load();
        }

        public override void Show(string zone, Action adManagerShownCallback, Action<bool> adManagerCloseCallback)
        {
            Debugger.Assert(admob != null, "AdMobInterstitialImpl] OnShow() : admob is null" + status.ToString());
            Debugger.Assert(admob.IsLoaded() == true, "AdMobInterstitialImpl] OnShow() : admob is not loaded");
            
            // An impression chance is logged before the ready check, so it is counted even when
            // the ad cannot show.
            DWATTHelper.logEvent("impression_v3", "chance", zone, networkAdapterName, AdType);

            Debugger.Log("name = " + networkInConfig + ", networkAdapterName : " + networkAdapterName);
            Debugger.Log(this.GetType().Name + "] Interstitial.Show");

            // inform show invoking
            status = Interstitial.Status.Show;
            // Saved so OnAdClosed can put the audio pause state back.
            alBak = AudioListener.pause;
            showInvokeTime = Time.realtimeSinceStartup;
            targetZone = zone;
            // Both callbacks are replaced on every Show, even with null.
            admanagerCallback.OnAdShown = adManagerShownCallback;
            admanagerCallback.OnAdClosed = adManagerCloseCallback;

            // If the ad is not ready, the close callback gets false through TaskManager on a later
            // frame rather than during this call.
            if (admob.IsLoaded() == false)
            {
                TaskManager.DoNextFrame(()=>
                {
                    if (admanagerCallback.OnAdClosed != null)
                        admanagerCallback.OnAdClosed(false);
                }, 1);
            }
            else
            {
                admob.Show();
            }
        }
    }
}
