using UnityEngine;

/// <summary>
/// The first scene: Play continues the saved game, or starts the first level of the first
/// package that is open and not cleared yet; Daily opens the daily challenge.
/// </summary>
public class MainSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private CoinUIControl coinUI;

    public void OnEnterScene(object param)
    {
        if (!BMSoundHelper.IsPlaying("bgm_main"))
        {
            BMSoundHelper.PlayBGM("bgm_main", 0);
        }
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

    /// <summary>
    /// Over a saved game BoardContinuePopup asks first: Continue resumes it, New drops it and
    /// starts the board, Cancel stays.
    /// </summary>
    private void OnClickPlay()
    {
        Data.Level[] levels = DataContainer<Data.Root>.Data.packages[0].levels;
        int level = System.Array.FindIndex(levels, l => l.record.isOpened && l.record.clearCount == 0);
        object board = new object[] { 0, level < 0 ? 0 : level, false };

        Data.Level saved = DataContainer<Data.Root>.Data.gameData.record.savedLevel;
        if (saved != null)
        {
            Scene.ShowPopup("BoardContinuePopup", null, result =>
            {
                if ((string)result == "Continue")
                {
                    Scene.ChangeTo("PlayScene", saved);
                }
                else if ((string)result == "New")
                {
                    DataContainer<Data.Root>.Data.gameData.DeleteSavedGame();
                    Scene.ChangeTo("PlayScene", board);
                }
            });
            return;
        }

        Scene.ChangeTo("PlayScene", board);
    }

    private void OnClickDaily()
    {
        Scene.ChangeTo("DailyScene", new object[] { DailySceneHandler.PrevScene.NORMAL });
    }

    private void OnClickQuest()
    {
        Scene.ChangeTo("QuestScene", null);
    }
}
