using UnityEngine;

/// <summary>
/// The first scene: Play opens the package list, Daily the daily challenge, Quest the quests,
/// Setting the settings.
/// </summary>
public class MainSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private CoinUIControl coinUI;
    /// <summary>
    /// The button shown while ads are on.
    /// </summary>
    [SerializeField]
    private GameObject adUI;

    public void OnEnterScene(object param)
    {
        if (!BMSoundHelper.IsPlaying("bgm_main"))
        {
            BMSoundHelper.PlayBGM("bgm_main", 0);
        }
        PriveLio.GameObjectExt.AddButton(coinUI.gameObject, "OnClickShop");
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

    public void SwitchButtonLayout(bool isAdOn)
    {
        adUI.SetActive(isAdOn);
    }

    private void OnClickPlay()
    {
        Scene.ChangeTo("PackageScene", null);
    }

    private void OnClickDaily()
    {
        Scene.ChangeTo("DailyScene", new object[] { DailySceneHandler.PrevScene.NORMAL });
    }

    private void OnClickSetting()
    {
        Scene.ShowPopup("SettingPopup");
    }

    private void OnClickQuest()
    {
        Scene.ChangeTo("QuestScene", null);
    }
}
