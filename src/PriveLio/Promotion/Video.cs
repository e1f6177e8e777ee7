/*
 * Base class for video ads. Create always builds an AdMob implementation, passing stype, key1 and
 * pID, and records key1 as zoneId. Each virtual member asserts false and then returns false or
 * does nothing, so subclasses override them. The IsLoaded, IsLoadable and IsAvailable properties
 * call the matching Impl methods. Unlike Interstitial.Create, this Create attaches no callback
 * listener.
 */
namespace PriveLio.Promotion {
using PriveLio.Diagnostics;
using System;

public class Video {

    protected enum Status
    {
        None,
        Init,
        Loading,
        Loaded,
        Show
    }

    /// <summary>
    /// Create sets this to key1, the same key that is passed to the AdMob constructor.
    /// </summary>
    public string zoneId;

    protected AdManagerCallbackListener admanagerCallback;

    public AdManager.AdType AdType = AdManager.AdType.VIDEO;

    public bool IsLoaded { get { return IsLoadedImpl(); } }
    public bool IsLoadable { get { return IsLoadableImpl(); } }
    public bool IsAvailable { get { return IsAvailableImpl(); } }


    public static Video Create( string stype, string key1, string[] pID)
    {
        Video video = null;

        video = new AdMobVideoImpl(stype, key1, pID);

        
        Debugger.Assert(video != null, "Video.Create Fail : UnknownType " + stype);

        // A new expression never yields null, so this block runs whenever the constructor returns
        // normally.
        if (video != null)
        {
            video.zoneId = key1;
            Debugger.Log(stype + ":" + key1 + "] Video.Create Done");
        }

        return video;        
    }

    public virtual void Destroy()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.Destroy(). " +
                "You have to override this method.");
    }

    public virtual bool IsLoadedImpl()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.IsLoaded(). " +
                "You have to override this method.");
        return false;
    }

    public virtual bool IsLoadableImpl()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.IsLoadable(). " +
                "You have to override this method");
        return false;
    }

    public virtual void Initialize()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.Initialize(). " +
                "You have to override this method.");
    }

    public virtual void Load(System.Action<bool> onLoaded)
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.Load(). " +
                "You have to override this method.");
    }

    /// <summary>
    /// Only a close callback taking a bool is accepted here. There is no separate shown callback as
    /// there is in Interstitial.Show.
    /// </summary>
    public virtual void Show(string zone, System.Action<bool> onClosed)
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.Show(). " +
                "You have to override this method.");
    }

    /// <summary>
    /// Like the other defaults, this returns false after the assertion, so an unoverridden subclass
    /// reports as unavailable.
    /// </summary>
    public virtual bool IsAvailableImpl()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Video.IsAvailable(). " +
                "You have to override this method.");
        return false;
    }
}
}//~ namespace PriveLio.Promotion
