/*
 * Runs a Google Mobile Ads rewarded video through the Video base class, using the shared
 * RewardBasedVideoAd.Instance rather than one object per ad. Initialize attaches the private
 * handlers once and sets Init. Destroy detaches them, so a later Initialize attaches them again
 * only once. Load stores the load callback and requests an ad for videoKey, and a failed load
 * retries thirty seconds later. Show pauses audio and shows the ad. OnAdRewarded only marks the
 * reward; OnAdClosed restores audio, tells the reward callback whether a reward came, and loads
 * the next video.
 */
using UnityEngine;
using System;
using PriveLio.Promotion;
using PriveLio.Diagnostics;
using GoogleMobileAds.Api;

namespace PriveLio.Promotion
{
    public class AdMobVideoImpl : Video
    {
        /// <summary>
        /// The SDK's shared instance; handlers added in Initialize stay on it until Destroy removes
        /// them.
        /// </summary>
        private RewardBasedVideoAd admob;

        // DWATT
        private float showInvokeTime;

        //setting
        private string  videoKey;
        private string[]  placementID;
        private string networkAdapterName;
        private string networkInConfig;           // network in config
        private string targetZone;

        // Vars
        private bool didClicked = false;
        /// <summary>
        /// Set by OnAdRewarded, then read and cleared by OnAdClosed.
        /// </summary>
        private bool isCompleteShow = false;
        /// <summary>
        /// Audio pause state saved by Show and restored by OnAdClosed.
        /// </summary>
        private bool alBak;
        private Video.Status status = Video.Status.None;

        public AdMobVideoImpl(string network, string key) : base()
        {
            videoKey = key;
            placementID = new string[1];
            placementID[0] = "none";
            networkInConfig = network;
			// Unlike the banner and interstitial, each video creates its own listener in the
			// constructor.
			admanagerCallback = new AdManagerCallbackListener();
        }

        public AdMobVideoImpl(string network, string key, string[] pID) : base()
        {
            videoKey = key;
            placementID = pID;
            networkInConfig = network;
            admanagerCallback = new AdManagerCallbackListener();
        }

		/* Video Override Implementation ****************/
        public override bool IsLoadedImpl()
        {
            Debugger.Log("AdMobVideoImpl] IsLoaded()");
            return (status == Video.Status.Loaded);
        }

        public override bool IsLoadableImpl()
        {
            Debugger.Log("AdMobVideoImpl] IsLoadable()");
            // None and Init both allow a Load; Loading, Loaded and Show block it.
            return (status <= Video.Status.Init);
        }

        public override void Destroy()
        {
            Debugger.Log("AdMobVideoImpl] Destroy()");
            if (admob == null)
            {
                Debugger.Log("AdMobVideoImpl] Destroy() : admob instance is null");
                return;
            }            
            // Only the handlers are removed and the reference dropped; the shared instance goes
            // on, and status is not reset.
            admob.OnAdLoaded -= OnAdLoaded;
            admob.OnAdFailedToLoad -= OnAdFailedToLoad;            
            admob.OnAdOpening -= OnAdOpening;
            admob.OnAdClosed -= OnAdClosed;
            admob.OnAdLeavingApplication -= OnAdLeavingApplication;
            admob.OnAdRewarded -= OnAdRewarded;
            admob.OnAdCompleted -= OnRewardedVideoCompleted;
            admob = null;
        }

        public override void Initialize()
        {
			Debugger.Log("AdMobVideoImpl] Initialize()"); 
            if (admob == null)
            {
                // Handlers are attached only when admob is null, so calling Initialize again does
                // not make callbacks fire twice.
                admob = RewardBasedVideoAd.Instance;                
                admob.OnAdLoaded += OnAdLoaded;
                admob.OnAdFailedToLoad += OnAdFailedToLoad;
                admob.OnAdOpening += OnAdOpening;
                admob.OnAdClosed += OnAdClosed;
                admob.OnAdLeavingApplication += OnAdLeavingApplication;
                admob.OnAdRewarded += OnAdRewarded;
                admob.OnAdCompleted += OnRewardedVideoCompleted;
            }
            this.status = Status.Init;
        }

        public override bool IsAvailableImpl()
        {
            // Asks the SDK directly, unlike IsLoadedImpl, which reads the local status.
            return admob.IsLoaded();
        }

        public override void Load(Action<bool> adManagerLoadCallback = null)
        {
            Debugger.Log("AdMobVideoImpl] Load()");
            if (IsLoadable == false)
                return;
            // The retry after a failure loads without a callback and keeps the one given before.
            if (adManagerLoadCallback != null)
                admanagerCallback.OnAdLoad = adManagerLoadCallback;
            status = Video.Status.Loading;
            // The ad unit key goes with each request because the shared instance serves every
            // video.
            admob.LoadAd(new AdRequest.Builder().Build(), videoKey);
        }

        public override void Show(string zone, Action<bool> adManagerRewardedCallback)
        {
            Debugger.Log("AdMobVideoImpl] Video.Show");

            DWATTHelper.logEvent("impression_v3", "chance", zone, networkAdapterName, AdType);

            // A null callback keeps the reward callback from an earlier Show.
            if (adManagerRewardedCallback != null)
            {
                this.admanagerCallback.OnRewarded = adManagerRewardedCallback;
            }
            // If not loaded, OnAdClosed, when set, gets false, and audio and status stay as they
            // were.
            if (IsLoaded == false)
            {
                if (admanagerCallback.OnAdClosed != null)
                    admanagerCallback.OnAdClosed(false);
                return;
            }
            alBak = AudioListener.pause; 
            status = Video.Status.Show;
            // Audio stays paused for the whole ad; OnAdClosed puts back the value saved just
            // above.
            AudioListener.pause = true;

            showInvokeTime = Time.realtimeSinceStartup;
            targetZone = zone;

            Context.AdManager.VideoAdShown = true;      // admanager 세션 오픈 체크를 위해
            admob.Show();
        }

        private void OnAdLoaded(object sender, EventArgs args)
        {
            Debugger.Log("AdMobVideoImpl] OnAdLoaded");            
            status = Video.Status.Loaded;
            didClicked = false;

            // Any configured network other than admob becomes the adapter name as it stands; for
            // admob the mediation class name is read, and an empty result becomes unknown.
            if (networkInConfig != "admob")
            {
                networkAdapterName = networkInConfig;
            }
            else
            {
                networkAdapterName = admob.MediationAdapterClassName();

                // unknown 체크
                if (string.IsNullOrEmpty(networkAdapterName) == true)
                {
                    networkAdapterName = "unknown";
                }
            }

            DWATTHelper.logEvent("impression_v3", "loaded", string.Empty, networkAdapterName, AdType);

            if (admanagerCallback.OnAdLoad != null)
                admanagerCallback.OnAdLoad(true);

            Debugger.Log("AdMobVideoImpl] adapterName : " + networkAdapterName);
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debugger.Log("AdMobVideoImpl] OnAdFailedToLoad");

            if (admanagerCallback.OnAdLoad != null)
                admanagerCallback.OnAdLoad(false);

            // Status stays Loading during the 30-second wait, so other Load calls are refused.
            // Then it returns to Init so the retry passes IsLoadable.
            TaskManager.DoSecondsAfter(() =>
            {
                status = Video.Status.Init;
                Load();
            }, 30f);


            Debugger.Log("AdMobVideoImpl] OnAdFailedToLoad Reason : " + args.Message);
        }

        private void OnAdOpening(object sender, EventArgs args)
        {
            Debugger.Log("AdMobVideoImpl] OnAdOpening");
            float curTime = Time.realtimeSinceStartup;
            // The logged delay is the number of seconds from the Show call to the ad opening, on
            // the realtimeSinceStartup clock.
            DWATTHelper.logEvent("impression_v3", "delay", targetZone, networkAdapterName, AdType, curTime - showInvokeTime);

            // iOS 의 경우, AdMob 이 main thread 가 아닐 수도 있기에, 안전하게, main thread 로 넘겨 처리한다.
            TaskManager.ExecuteOnMainThread(() =>
            {
                Platform.SetRecoverPoint("rewardvideoads");
            });            
        }

        private void OnAdStarted(object sender, EventArgs args)
        {
            // nothing
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            Debugger.Log("AdMobVideoImpl] OnAdClosed");
            // Audio goes back as it was before Show; the reward callback hears whether the reward
            // came before the close, and the next video loads.
            AudioListener.pause = alBak;
            status = Video.Status.Init;
            // Copied and cleared before the callback, so the next ad starts unrewarded even if the
            // callback throws or shows again.
            bool rewarded = isCompleteShow;
            isCompleteShow = false;
            if (admanagerCallback.OnRewarded != null)
                admanagerCallback.OnRewarded(rewarded);
            Load();
        }

        private void OnAdRewarded(object sender, Reward args)
        {
            Debugger.Log("AdMobVideoImpl] OnAdRewarded");
            // Only the flag is set; the reward callback waits until the ad closes.
            isCompleteShow = true;
        }

        private void OnRewardedVideoCompleted(object sender, EventArgs args)
        {
            Debugger.Log("AdMobVideoImpl] OnRewardVideoCompleted");           
        }

        private void OnAdLeavingApplication(object sender, EventArgs args)
        {
            didClicked = true;
            Debugger.Log("AdMobVideoImpl] OnAdLeavingApplication");
        }
    }
}
