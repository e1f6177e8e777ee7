using UnityEngine;

/// <summary>
/// The play scene's pause popup, opened with the game paused: shows whether music and sound are
/// on, opens the settings, and closes to go on with the game.
/// </summary>
public class PausePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    /// <summary>
    /// Raised when how-to-play is opened.
    /// </summary>
    public static System.Action onClickHowToPlayAchieve;

    [SerializeField]
    private tk2dUIToggleButton musicToggle;
    [SerializeField]
    private tk2dUIToggleButton soundToggle;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
        ToggleMusicButton();
        ToggleSoundButton();
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    /// <summary>
    /// Shows the saved music switch (SettingPopup calls it after changing it).
    /// </summary>
    private void ToggleMusicButton()
    {
        musicToggle.IsOn = DataContainer<Data.Root>.Data.gameData.record.setting.isMusicOn;
    }

    private void ToggleSoundButton()
    {
        soundToggle.IsOn = DataContainer<Data.Root>.Data.gameData.record.setting.isSoundOn;
    }

    private void OnClickSetting()
    {
        BMSoundHelper.Play("button_common");
        Scene.ShowPopup("SettingPopup");
    }

    private void OnClickResume()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("PausePopup");
    }

    private void OnEscape()
    {
        Scene.ClosePopup("PausePopup");
    }
}
