/*
 * Base class for banner ads. The public properties forward to virtual Impl methods, and each
 * operation without an override asserts. Create is the factory: it always builds an
 * AdMobBannerImpl, passes stype as the network name and gives the banner a new callback listener.
 */
using System;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{ 
    public class Banner 
    {
        /// <summary>
        /// Set by Create; the subclass load handlers read it, so a banner built with new and not
        /// Create has none.
        /// </summary>
        public AdManagerCallbackListener admanagerCallback;
		
		public bool bannerOnBottom = true;

        public AdManager.AdType AdType = AdManager.AdType.BANNER;
		
		public bool IsLoaded
		{
			get { return IsLoadedImpl(); }
		}
		
		public bool IsLoadable
		{
			get { return IsLoadableImpl(); }
		}
        
		public bool IsVisible
        {
            get { return IsVisibleImpl(); }
        }
		
        public static Banner Create(string stype, string key1, bool bannerOnBottom = true)
        {
            Banner banner = null;

            // stype is passed on as the network name; it does not choose the class.
            banner = new AdMobBannerImpl(stype, bannerOnBottom, key1);

            Debugger.Assert(banner != null, "Banner.Create Fail : UnknownType " + stype);
            if (banner != null)
            {
                banner.admanagerCallback = new AdManagerCallbackListener();
				// The position is stored on the base as well as passed to the constructor.
				banner.bannerOnBottom = bannerOnBottom;
                Debugger.Log(banner.GetType().Name + "] Banner.Create");
            }
            return banner;
        }

        /// <summary>
        /// Unlike the other virtual methods, the default Reload does nothing and does not assert.
        /// </summary>
        public virtual void Reload()
        {
        }

        public virtual void Initialize()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.Initialize(). You have to override this method.");
        }

        public virtual void Load(Action<bool> callback = null)
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.Load(). You have to override this method");
        }

        public virtual int GetBannerHeightInPixel()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.GetBannerHeightInPixel(). You have to override this method");
            // After the assert, 0 is returned for subclasses that do not override this.
            return 0;
        }

        public virtual void Show()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.Show(). You have to override this method");
        }

        public virtual void Destroy()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.Destroy(). You have to override this method");
        }

        public virtual void Hide()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.Hide(). You have to override this method");
        }

        /// <summary>
        /// Each Impl default asserts and returns false, so a missing override reads as not visible,
        /// not loadable and not loaded.
        /// </summary>
        public virtual bool IsVisibleImpl()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.IsVisible(). You have to override this method");
            return false;
        }

        public virtual bool IsLoadableImpl()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.IsLoadable(). You have to override this method");
            return false;
        }

        public virtual bool IsLoadedImpl()
        {
            Debugger.Assert(false, "PriveLio.Promotion.Banner.IsLoaded(). You have to override this method");
            return false;
        }
    }
}
