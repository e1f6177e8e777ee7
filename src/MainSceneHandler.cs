using UnityEngine;

/// <summary>
/// The first scene: Play opens the package list, Daily the daily challenge, Quest the quests.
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

    private void OnClickPlay()
    {
        Scene.ChangeTo("PackageScene", null);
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
