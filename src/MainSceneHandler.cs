using UnityEngine;

/// <summary>
/// The first scene: Play continues the saved game, or starts the first level of the first
/// package that is open and not cleared yet.
/// </summary>
public class MainSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private CoinUIControl coinUI;

    public void OnEnterScene(object param)
    {
        RefreshCoinUI();
    }

    /// <summary>
    /// Shows the wallet's coins on the scene's coin counter.
    /// </summary>
    public void RefreshCoinUI()
    {
        coinUI.InvalidateCoinCount();
    }

    public void OnLeaveScene()
    {
    }

    private void OnClickPlay()
    {
        Data.Level saved = DataContainer<Data.Root>.Data.gameData.record.savedLevel;
        if (saved != null)
        {
            Scene.ChangeTo("PlayScene", saved);
            return;
        }

        Data.Level[] levels = DataContainer<Data.Root>.Data.packages[0].levels;
        int level = System.Array.FindIndex(levels, l => l.record.isOpened && l.record.clearCount == 0);
        Scene.ChangeTo("PlayScene", new object[] { 0, level < 0 ? 0 : level, false });
    }
}
