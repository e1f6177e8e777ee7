/*
 * Wraps a Google Mobile Ads BannerView behind the Banner base class and tracks its lifecycle in a
 * Status value. The loadable and loaded checks compare against the declared order of that value.
 * Initialize creates the view once and hooks its load events. Load requests an ad and stores the
 * caller's callback in the admanagerCallback listener inherited from Banner. Show and Hide call
 * the native view only when the visible flag changes. Reload runs Destroy, Initialize and Load in
 * that order, so a fresh view replaces the old one.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using PriveLio.Diagnostics;
using PriveLio.Promotion;

namespace PriveLio.Promotion
{
	public class AdMobBannerImpl : Banner
	{
		/// <summary>
		/// Order matters: IsLoadableImpl accepts None or Init and IsLoadedImpl accepts Loaded or
		/// Show, so a banner on screen still counts as loaded.
		/// </summary>
		enum Status
		{
			None,
			Init,
			Loading,
			Loaded,
			Show
		}

		private bool onBottom = true;
		private bool visible = false;
		private string adMobId;
		private string networkInConfig;
		private string networkAdapterName;
		private BannerView admob;
		private Status status = Status.None;

		public AdMobBannerImpl(bool bannerOnBottom, string adMobId) : base()
		{
			this.onBottom = bannerOnBottom;
			this.adMobId = adMobId;
		}

		public AdMobBannerImpl(string network, bool bannerOnBottom, string adMobId) : base()
		{
            networkInConfig = network;
			this.onBottom = bannerOnBottom;
			this.adMobId = adMobId;
		}

        public override bool IsVisibleImpl()
        {
            return (admob != null) && (visible == true);
        }

        public override bool IsLoadableImpl()
        {
            return (admob != null) && (status <= Status.Init);
        }

        public override bool IsLoadedImpl()
        {
            return (admob != null) && (status >= Status.Loaded);
        }

        public override void Reload()
        {
            // Reload needs an existing view, so before the first Initialize it only logs.
            if (admob == null)
            {
                Debugger.Log("AdMobBannerImpl] Reload() : admob instance is null");
                return;
            }

            Destroy();
            Initialize();
            Load();
        }

        public override void Initialize()
        {
            if (admob == null)
            {
                // The onBottom flag from the constructor picks top or bottom, and the size is
                // always a smart banner.
                admob = new BannerView(adMobId, AdSize.SmartBanner, onBottom ? AdPosition.Bottom : AdPosition.Top);
                admob.OnAdLoaded += (sender, args) =>
                {
                    status = Status.Loaded;
                    if (admanagerCallback.OnAdLoad != null)
                        admanagerCallback.OnAdLoad(true);
                };
                admob.OnAdFailedToLoad += (sender, args) =>
                {
                    // A failed load drops back to Init, so IsLoadable allows another Load.
                    status = Status.Init;
                    if (admanagerCallback.OnAdLoad != null)
                        admanagerCallback.OnAdLoad(false);
                };
            }
            status = Status.Init;
        }

        public override void Load(Action<bool> callback = null)
        {
            // Without a view, or while loading or loaded, Load does nothing and the earlier
            // callback stays.
            if (IsLoadable == false)
                return;
            // Replaces any earlier callback, even with null, so only the latest caller hears about
            // this load.
            admanagerCallback.OnAdLoad = callback;
            status = Status.Loading;
            admob.LoadAd(new AdRequest.Builder().Build());
        }

        public override void Show()
        {
            Debugger.Assert(admob != null);
            if (admob != null)
            {
                
                Debugger.Log("AdMobBannerImpl] Banner.Show");
                // The native Show runs only when the banner is hidden, but status moves to Show
                // either way.
                if (visible == false)
                    admob.Show();
                status = Status.Show;
                visible = true;
            }
        }


        public override void Hide()
        {
            Debugger.Assert(admob != null);
            if (admob != null)
            {
                Debugger.Log("AdMobBannerImpl] OnHide");
                if (visible == true)
                    admob.Hide();
                visible = false;
            }
        }

        public override void Destroy()
        {
            // Destroy with no view returns early and leaves visible and status as they are.
            if (admob == null)
                return;
            admob.Destroy();
            admob = null;
            visible = false;
            // Back to None, so a later Initialize and Load can start over.
            status = Status.None;
        }
    }    // AdMobBannerImpl
}
