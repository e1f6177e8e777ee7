using UnityEngine;

/// <summary>
/// The coin store: a row per coin pack (the first, 10 coins, paid by a video) and per package
/// bundle, and the coin counter the bought coins fly to.
/// </summary>
public class StorePopupHandler : MonoBehaviour, IPopupWnd
{
    private static readonly int[] coinAmounts = { 10, 200, 700, 1000, 1500, 3000 };
    private static readonly string[] bundleIds = { "lakemountainfirecoin_bundle1", "harmonybalancelifecoin_bundle2", "forestrainnaturecoin_bundle3" };

    public CoinUIControl coinUI;
    public GameObject moveCoin;
    public Transform coinUISpriteTr;
    public GameObject coinGetAnimation;

    [SerializeField]
    private Transform itemRoot;

    public void DoDataExchange()
    {
    }

    /// <summary>
    /// Rows are named after what they sell: coins10 … coins3000, then the bundle IDs.
    /// </summary>
    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
        moveCoin.SetActive(false);
        coinGetAnimation.SetActive(false);
        coinUI.InvalidateCoinCount();

        foreach (int amount in coinAmounts)
        {
            AddItem("CoinStoreItem", "coins" + amount).GetComponent<CoinStoreItem>().Init(amount);
        }
        foreach (string bundleId in bundleIds)
        {
            AddItem("BundleStoreItem", bundleId).GetComponent<BundleStoreItem>().Init(bundleId);
        }
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    /// <summary>
    /// While coins fly to the counter (isAnimating) it keeps its number, and shows the wallet's
    /// again after; isAutoUpdate makes it follow the wallet's changes.
    /// </summary>
    public void SetCoinUI(bool isAnimating, bool isAutoUpdate)
    {
        if (!isAnimating)
        {
            coinUI.InvalidateCoinCount();
        }
        coinUI.SetItemChangeAction(isAutoUpdate);
    }

    /// <summary>
    /// A row is its own button: a tap sends it OnClickItem.
    /// </summary>
    private GameObject AddItem(string prefab, string itemName)
    {
        GameObject item = BMPool.GetItem(prefab, itemRoot);
        item.name = itemName;
        PriveLio.GameObjectExt.AddButton(item, "OnClickItem");
        return item;
    }

    private void OnEscape()
    {
        Scene.ClosePopup("StorePopup");
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("StorePopup");
    }
}
