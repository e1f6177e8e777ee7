using UnityEngine;

/// <summary>
/// The overlay over the play scene that holds its coin counter.
/// </summary>
public class PlayOverlayHandler : MonoBehaviour
{
    public static PlayOverlayHandler Instance { get; private set; }

    [SerializeField]
    private CoinUIControl coinUI;

    public CoinUIControl GetCoinUI
    {
        get { return coinUI; }
    }

    private void Awake()
    {
        Instance = this;
        // The overlay root, which the store finds by its tag.
        gameObject.tag = "_OverlayRoot";
        PriveLio.GameObjectExt.AddButton(coinUI.gameObject, "OnClickShop");
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
