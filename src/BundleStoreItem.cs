/*
 * Shows one of three coin bundles in the store and runs its purchase. Init picks the sub-pack list
 * and ribbon for the bundle ID, then derives the owned state from Wallet, sets the three sub-pack
 * images and sets the button, mask and price. A tap starts an in-app purchase through
 * Store.UncleBill and puts every reward into Wallet. It then refreshes the current scene, shows a
 * tip popup and flies coins to the store popup's counter. Only after the coins land does it
 * re-read the owned state, raise onPurchased and, one second later, reset the store popup's coin
 * UI.
 */
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class BundleStoreItem : BMRecycler
{
    #region prefab items
    [SerializeField] private tk2dSlicedSprite bg;
    [SerializeField] private tk2dTextMesh titleText;

    // sub items  
    [SerializeField] private GameObject buyBtn;
    [SerializeField] private GameObject mask;
    [SerializeField] private tk2dSprite subItem;
    [SerializeField] private tk2dSprite subItem2;
    [SerializeField] private tk2dSprite subItem3;

    // button
    [SerializeField] private BoxCollider buttonCollider;
    [SerializeField] private tk2dSprite discountBadge;
    [SerializeField] private tk2dTextMesh priceText;
    [SerializeField] private tk2dTextMesh pressedPriceText;
    [SerializeField] private tk2dSprite ribbonSprite;
    #endregion

    #region member variable
    /// <summary>
    /// Raised once the coin animation has finished and the item has re-read its owned state; it may
    /// be left null.
    /// </summary>
    public Action onPurchased;

    private string bundleName;
    private bool isPurchased;
    private bool isWeekendSaleOn;
    /// <summary>
    /// Init replaces this only for the three known IDs; any other name leaves the current list in
    /// place. It is assigned by reference, so it shares the bundleNSubPacks list it points to.
    /// </summary>
    private List<string> subPacks = new List<string>();

    private const string BUNDLE_ID_1 = "lakemountainfirecoin_bundle1";
    /// <summary>
    /// Each bundle has exactly three sub-pack names, one for each of subItem, subItem2 and
    /// subItem3.
    /// </summary>
    private List<string> bundle1SubPacks = new List<string>() { "lake", "fire", "mountain" };
    private const string BUNDLE_ID_2 = "harmonybalancelifecoin_bundle2";
    private List<string> bundle2SubPacks = new List<string>() { "balance", "harmony", "life" };
    private const string BUNDLE_ID_3 = "forestrainnaturecoin_bundle3";
    private List<string> bundle3SubPacks = new List<string>() { "forest", "rain", "nature" };
    #endregion

    #region property
    public bool IsPurchased
    {
        get { return isPurchased; }
        set { isPurchased = value; }
    }

    public bool IsWeekendSaleOn
    {
        get { return isWeekendSaleOn; }
        set { isWeekendSaleOn = value; }
    }
    #endregion

    #region initialization

    /// <summary>
    /// Call this before any other method: it sets the bundle name and sale flag that every later
    /// step reads.
    /// </summary>
    public void Init(string _bundleName, bool _isWeekendSaleOn = false)
    {
        bundleName = _bundleName;
        isWeekendSaleOn = _isWeekendSaleOn;
        if (bundleName == BUNDLE_ID_1)
        {
            subPacks = bundle1SubPacks;
            ribbonSprite.SetSprite("Badge_ribbon_1");
        }
        else if (bundleName == BUNDLE_ID_2)
        {
            subPacks = bundle2SubPacks;
            ribbonSprite.SetSprite("Badge_ribbon_2");
        }
        else if (bundleName == BUNDLE_ID_3)
        {
            subPacks = bundle3SubPacks;
            ribbonSprite.SetSprite("Badge_ribbon_3");
        }

        // SetPurchaseState must come before SetItemState, because SetItemState shows the button or
        // the mask from the isPurchased value it computes.
        SetPurchaseState();
        SetSubPackImages();
        SetItemState();
    }

    private void SetSubPackImages()
    {
        // Exactly three entries are expected, one for each sprite.
        Debugger.Assert(subPacks.Count == 3, "BundleStoreItem.SetSubPackImages - subPacks count is wrong");

        // Each sprite name is "image_box_" plus the sub-pack name, so bundle 1 shows
        // image_box_lake, image_box_fire and image_box_mountain.
        subItem.SetSprite("image_box_" + subPacks[0]);
        subItem2.SetSprite("image_box_" + subPacks[1]);
        subItem3.SetSprite("image_box_" + subPacks[2]);
    }

    private void SetPurchaseState()
    {
        // The bundle counts as owned if the wallet holds the bundle item itself. The item is the
        // weekend ID while the sale is on. Otherwise it counts as owned only if every sub-pack's
        // "<name>_package" item has a nonzero count. For bundle 2 the checks are balance_package,
        // harmony_package and life_package, and the first zero among them ends the search. With an
        // empty sub-pack list the loop never runs, so the result stays true.
        isPurchased = Wallet.GetItemCount(GetBundleName()) > 0;
        if (isPurchased == false)
        {
            isPurchased = true;

            foreach (string subPackName in subPacks)
            {
                if (0 == Wallet.GetItemCount(subPackName + "_package"))
                {
                    isPurchased = false;
                    break;
                }
            }
        }
    }
    #endregion

    #region Update

    /// <summary>
    /// Re-reads ownership from Wallet and redraws; the purchase flow calls this once the coin
    /// animation is over.
    /// </summary>
    public void UpdateItem()
    {
        SetPurchaseState();
        SetItemState();
    }

    private void SetItemState()
    {
        // An owned bundle hides the buy button, shows the mask and turns off the collider, so
        // further taps on the button are not caught.
        buyBtn.SetActive(!isPurchased);
        mask.SetActive(isPurchased);

        buttonCollider.enabled = !isPurchased;


        // The starting value is always overwritten. A sale shows badge_50 with "$2.99"; otherwise
        // the badge is Badge_OnlyOneChane and the price is "$9.99". Both price labels get the same
        // text.
        string weekendPrice = "$2.99";
        if (isWeekendSaleOn)
        {
            discountBadge.SetSprite("badge_50");
            weekendPrice = "$2.99";
        }
        else 
        {
            discountBadge.SetSprite("Badge_OnlyOneChane");
            weekendPrice = "$9.99";
        }

        priceText.text = weekendPrice;
        pressedPriceText.text = weekendPrice;

    }

    /// <summary>
    /// Returns the extents of the background renderer's world bounds, which are half its size,
    /// keeping x and y only.
    /// </summary>
    public Vector2 GetBGSize()
    {
        return bg.GetComponent<MeshRenderer>().bounds.extents;
    }

    /// <summary>
    /// While the sale is on, the normal ID is swapped for its weekend item:
    /// "harmonybalancelifecoin_bundle2" becomes "weekendbundle2". An unknown name with the sale on
    /// yields an empty string. This name is used both for the ownership check and for the shop
    /// lookup.
    /// </summary>
    private string GetBundleName()
    {
        string bundle = string.Empty;
        if (isWeekendSaleOn)
        {
            if (bundleName == BUNDLE_ID_1)
            {
                bundle = "weekendbundle";
            }
            else if (bundleName == BUNDLE_ID_2)
            {
                bundle = "weekendbundle2";
            }
            else if (bundleName == BUNDLE_ID_3)
            {
                bundle = "weekendbundle3";
            }
        }
        else
        {
            bundle = bundleName;
        }
        return bundle;
    }

    #region Click Event

    private void OnClickItem(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_common");

        // An owned bundle only shows the tip popup and starts no purchase.
        if (isPurchased)
        {
            Scene.ShowPopup("TipPopup", null, null);
            return;
        }

        // The current popup, if any, is treated as the store popup. Its coin count is refreshed
        // and SetItemChangeAction(false) is called before buying. The reference is kept so the
        // delayed reset below reaches the same popup.
        GameObject go = Scene.CurrentPopup();
        StorePopupHandler storePopup = null;
        if (go != null)
        {
            storePopup = go.GetComponent<StorePopupHandler>();

            storePopup.coinUI.InvalidateCoinCount();
            storePopup.coinUI.SetItemChangeAction(false);
        }

        // On success the steps run in order: package setup, scene messages, tip popup, coin
        // animation, item refresh, onPurchased, then the coin UI reset. A failed purchase does
        // nothing further here.
        PurchasePackageBundle(GetBundleName(), delegate (bool success)
        {
            if (success)
            {
                // By this point PurchasePackageBundle has already added the rewards to Wallet and
                // saved it.
                Director.SetupPackages();

                SendMessageToScene();
                SendRefreshMessageToScene();
                Scene.ShowPopup("TipPopup", null, delegate (object a)
                {
                    CoinAnimation(delegate ()
                    {
                        UpdateItem();

                        if (onPurchased != null)
                        {
                            onPurchased();
                        }

                        TaskManager.DoSecondsAfter(() =>
                        {
                            if (storePopup != null)
                            {
                                // This undoes the SetCoinUI(true, false) that CoinAnimation makes;
                                // it is skipped if no popup was open at the time of the click.
                                storePopup.SetCoinUI(false, true);
                            }
                        }, 1f);
                    });
                });
            }
        });
    }

    /// <summary>
    /// Looks up the shop item by ID and locks the scene with "Loading..." while the store answers.
    /// The scene is unlocked on any reply. Only on success is each reward added to Wallet with
    /// source "iap", followed by one save. The callback receives the success flag either way.
    /// </summary>
    private void PurchasePackageBundle(string bundleName, Action<bool> callback = null)
    {
        ShopItem item = Context.UncleBill.GetShopItemByID(bundleName);
        Debugger.Assert(item != null, "PurchasePackage - Shop item is null");

        Scene.Lock("Loading...");
        Store.UncleBill.AskForBuy(item.GetPriceID(), item.consumable, delegate (bool success)
        {
            Scene.Unlock();
            if (success)
            {
                foreach (var reward in item.rewards)
                {
                    Wallet.Gain(reward.itemId, reward.count, "iap");
                }

                Wallet.Save();
            }

            if (callback != null)
            {
                callback(success);
            }
        });

    }

    /// <summary>
    /// Flies count pooled coin objects, 3 by default, from the first sub-pack image to the store
    /// popup's coin counter. The callback runs when the sequence completes, or at once if no store
    /// popup is showing.
    /// </summary>
    private void CoinAnimation(Action callback = null, int count = 3)
    {
        // With no store popup on top there is no counter to fly to: the purchase goes on at once.
        if (Scene.CurrentPopup() == null || Scene.CurrentPopup().GetComponent<StorePopupHandler>() == null)
        {
            if (callback != null)
                callback();
            return;
        }
        Scene.CurrentPopup().GetComponent<StorePopupHandler>().SetCoinUI(true, false);

        Transform itemTr = subItem.transform;
        StorePopupHandler storePopup = Scene.CurrentPopup().GetComponent<StorePopupHandler>();
        GameObject moveCoinGo = storePopup.moveCoin;
        Vector3 startPos = itemTr.position;
        // The moving coin sits at z -7, while the flying coins use z -50.1.
        startPos.z = -7f;
        moveCoinGo.transform.position = startPos;

        Vector3 currenyPos = storePopup.coinUISpriteTr.position;
        GameObject coinAnim = null;

        Vector3 pointPos = startPos;

        // coinGetAnimation off
        storePopup.coinGetAnimation.SetActive(false);
        // The pickup effect is parked on the counter and kept hidden until the sequence completes.
        storePopup.coinGetAnimation.transform.position = currenyPos;

        List<GameObject> animationCoinList = new List<GameObject>();
        string coinAniSeqId = "coinani";
        // On completion every pooled coin goes back to BMPool. The pickup effect is shown, the
        // counter is refreshed, and only then does the callback run.
        Sequence coinAniSeq = new Sequence(new SequenceParms().Id(coinAniSeqId).OnComplete(delegate (TweenEvent e)
         {
             for (int i = 0; i < animationCoinList.Count; i++)
             {
                 BMPool.Abandon(animationCoinList[i]);
             }

             storePopup.coinGetAnimation.SetActive(true);
             storePopup.coinUI.InvalidateCoinCount();

             if (callback != null)
                 callback();
         }));

        // Two-point curved path: first one unit left of and one unit above the start, then the
        // counter's position.
        Vector3[] CoinPaths = new Vector3[] { new Vector3(pointPos.x - 1.0f, pointPos.y + 1.0f, -50.1f), new Vector3(currenyPos.x, currenyPos.y, -50.1f) };

        for (int i = 0; i < count; ++i)
        {
            // Coins the pool does not supply are skipped, so fewer than count may fly.
            coinAnim = BMPool.GetItem("CoinGetAnim", moveCoinGo.transform.parent);
            if (coinAnim != null)
            {
                coinAnim.transform.position = new Vector3(pointPos.x, pointPos.y, -50.1f);
                coinAnim.transform.localScale = Vector3.one;
                coinAnim.transform.eulerAngles = Vector3.zero;

                animationCoinList.Add(coinAnim);

                // Coin i starts at 0.5 + 0.2·i seconds and flies for one second. With count 3 the
                // coins start at 0.5, 0.7 and 0.9 seconds, so the last one lands at 1.9 seconds.
                coinAniSeq.Insert(i * 0.2f + 0.50f, HOTween.To(coinAnim.transform, 1.0f, new TweenParms().Prop("position", new PlugVector3Path(CoinPaths, EaseType.EaseOutCubic, PathType.Curved))));
            }
        }

        // The coin sound plays at 1.2 seconds, before the first coin lands at 1.5 seconds.
        coinAniSeq.InsertCallback(1.20f, delegate ()
        {
            BMSoundHelper.Play("coin_get");
        });

        coinAniSeq.Play();
    }

    #endregion

    #region SendMessage

    /// <summary>
    /// PackageScene reloads its package list and LevelScene receives SwitchUIWithAd with false.
    /// MainScene and any other scene get nothing.
    /// </summary>
    private void SendMessageToScene()
    {
        Debugger.Assert(Scene.CurrentScene() != null, "BundleStoreItem.SendMessageToScene - Scene.CurrentScene is null");

        switch (Scene.CurrentScene().name)
        {
            case "MainScene":
                break;

            case "PackageScene":
                Scene.SendMessage<PackageSceneHandler>("UpdatePackageList", null);
                break;

            case "LevelScene":
                Scene.SendMessage<LevelSceneHandler>("SwitchUIWithAd", false);
                break;
        }
    }

    /// <summary>
    /// Each named scene handler is told to redraw its coin UI. PlayScene instead refreshes the
    /// counter through PlayOverlayHandler.Instance; other scenes are left alone.
    /// </summary>
    private void SendRefreshMessageToScene()
    {
        Debugger.Assert(Scene.CurrentScene() != null, "StoreItem.SendMessageToScene - Scene.CurrentScene is null");

        switch (Scene.CurrentScene().name)
        {
            case "MainScene":
                Scene.SendMessage<MainSceneHandler>("RefreshCoinUI", null);
                break;

            case "PackageScene":
                Scene.SendMessage<PackageSceneHandler>("RefreshCoinUI", null);
                break;

            case "LevelScene":
                Scene.SendMessage<LevelSceneHandler>("RefreshCoinUI", null);
                break;

            case "QuestScene":
                Scene.SendMessage<QuestSceneHandler>("RefreshCoinUI", null);
                break;

            case "PlayScene":
                GameObject go = GameObject.FindWithTag("_OverlayRoot");
                go.GetComponentInChildren<PlayOverlayHandler>();

                PlayOverlayHandler.Instance.GetCoinUI.InvalidateCoinCount();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Plays the button sound and shows the tip popup, with no other state change.
    /// </summary>
    private void OnClickAdfreeIcon()
    {
        BMSoundHelper.Play("button_common");
        Scene.ShowPopup("TipPopup", null, null);
    }

    #endregion
}
