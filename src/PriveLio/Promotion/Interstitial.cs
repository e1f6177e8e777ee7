/*
 * Base class for interstitial display ads. Create always builds an AdMob implementation, whatever
 * stype says, and attaches a new AdManagerCallbackListener. Every virtual member here only asserts
 * false, so subclasses override them. The IsLoaded and IsLoadable properties just call the
 * overridable Impl methods.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using System;
///디스플레이 광고
namespace PriveLio.Promotion
{
public class Interstitial {

    /// <summary>
    /// These are lifecycle states for subclasses to use. This base class never reads or sets them.
    /// </summary>
    protected enum Status
    {
        None,
        Init,
        Loading,
        Loaded,
        Show
    }

    protected AdManagerCallbackListener admanagerCallback;

    public AdManager.AdType AdType = AdManager.AdType.INTERSTITIAL;

    public bool IsLoaded{get{return IsLoadedImpl();}}
    public bool IsLoadable{get{return IsLoadableImpl();}}

    /// <summary>
    /// stype appears only in the assert message. key1 and pID go to the AdMob constructor.
    /// </summary>
    public static Interstitial Create(string stype, string key1, string[] pID)
    {
        Interstitial interstitial = null;
        
        interstitial = new AdMobInterstitialImpl(key1,pID);
        
        Debugger.Assert(interstitial != null, "Interstitial.Create Fail : UnknownType " + stype );
        interstitial.admanagerCallback = new AdManagerCallbackListener();
        return interstitial;        
    }

    /// <summary>
    /// After the assertion this returns false, so a subclass that does not override it reports as
    /// not loaded.
    /// </summary>
    public virtual bool IsLoadedImpl()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Interstitial.IsLoadedImpl(). " +
                "You have to override this method.");
        return false;
    }
    
    public virtual bool IsLoadableImpl()
    {
        Debugger.Assert(false, "PriveLio.Promotion.Interstitial.IsLoadableImpl(). " +
                "You have to override this method.");
        return false;
    }
    
    public virtual void Initialize()
    {
        Debugger.Assert(false,"PriveLio.Promotion.Interstitial.Initialize(). "+
                "You have to override this method");
    }

    public virtual void Load(System.Action<bool> onLoaded = null)
    {
        Debugger.Assert(false,"PriveLio.Promotion.Interstitial.Load(). "+
                "You have to override this method");
    }
    
    public virtual void Show(string zone, Action onShown, Action<bool> onClosed)
    {
        Debugger.Assert(false,"PriveLio.Promotion.Interstitial.Show(). "+
                "You have to override this method");
    }

    public virtual void Destroy()
    {
        Debugger.Assert(false,"PriveLio.Promotion.Interstitial.Destroy(). "+
                "You have to override this metdho");
    }

}
}
