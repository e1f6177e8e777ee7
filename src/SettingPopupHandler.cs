/*
 * Shows the settings popup and keeps the saved setting record in step with six toggles.
 * OnEnterPopup fetches the record into the setting field and copies each flag onto its toggle.
 * Each toggle handler writes the new flag back to that same record, saves the game data, and then
 * pushes the change to whatever is live at the time: background music, sound effects, the pause
 * popup's buttons or the play scene's effects. Because setting is only assigned on entry, every
 * toggle handler relies on OnEnterPopup having run first.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using Data;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	[SerializeField]
	private Camera cam = null;
	[SerializeField]
	private GameObject curtain = null;
	[SerializeField]
	private GameObject title = null;
	[SerializeField]
	private tk2dSlicedSprite bodyBG = null;
	[SerializeField]
	private GameObject itemRoot = null;
	[SerializeField]
	private tk2dUIToggleButton musicToggle;
	[SerializeField]
	private tk2dUIToggleButton soundToggle;
	[SerializeField]
	private tk2dUIToggleButton notiToggle;
	[SerializeField]
	private tk2dUIToggleButton freeTileToggle;
	[SerializeField]
	private tk2dUIToggleButton showTimeToggle;
	[SerializeField]
	private tk2dUIToggleButton showGoalToggle;
	[SerializeField]
	private GameObject removeAdItem = null;
	[SerializeField]
	private GameObject restoreItem = null;
	[SerializeField]
	private GameObject gdprObj = null;

	/// <summary>
	/// Shared reference to the persisted setting record; the toggle handlers change its fields and
	/// then SaveContext stores them.
	/// </summary>
	Setting setting;

	void Start() {
		restoreItem.SetActive(false);
	}

	#region IPopupWnd
	public void DoDataExchange() {
	}

	public void OnEnterPopup(object param) {
		BMSoundHelper.Play("popup_in");
        // Fetched again on every entry, so the toggles show the record as it is now rather than as
        // it was on an earlier opening.
        setting = Data.Root.Data.gameData.record.setting;
		// Must come after the assignment above, because SetSettingList reads through setting.
		SetSettingList();
		SDKManager.ShowNative();
	}

	public void OnLeavePopup() {
		BMSoundHelper.Play("popup_out");
		SDKManager.CloseNative();
	}
	#endregion

	void SetSettingList() {
		musicToggle.IsOn = setting.isMusicOn;
		soundToggle.IsOn = setting.isSoundOn;
		notiToggle.IsOn = setting.isNotificationOn;
		freeTileToggle.IsOn = setting.isFreeTileHightlightOn;
		showTimeToggle.IsOn = setting.isShowTimeOn;
		showGoalToggle.IsOn = setting.isShowGoalsOn;
	}

	#region main settings
	void OnEscape() {
		Scene.ClosePopup("SettingPopup");
	}

	void OnClickClose() {
		BMSoundHelper.Play("button_common");
		Scene.ClosePopup("SettingPopup");
	}
	#endregion

	/// <summary>
	/// Lays the popup out with or without the remove-ads row. For example, with isAdOn true inside
	/// the EU the title sits at 6.75, the body is 900 high, the restore row is at -5.82 and GDPR is
	/// at -7.25. With isAdOn false outside the EU, the body is 800 - 50 = 750 high and the GDPR row
	/// is hidden.
	/// </summary>
	void SwitchRemoveAds(bool isAdOn) {
		// set title position
		float titleY = isAdOn ? 6.75f : 5.8f;
		title.transform.localPosition = titleY * Vector3.up;

		// set bodyBG height
		int height = isAdOn ? 900 : 800;
		// Outside the EU the body is 50 shorter, in step with the GDPR row being deactivated
		// further down.
		height -= Platform.IsEU() ? 0 : 50;
		bodyBG.dimensions = new Vector2(530f, height);

		// set itemRoot position
		float itemRootY = isAdOn ? 0f : -0.85f;
		itemRoot.transform.localPosition = itemRootY * Vector3.up;

		// set removeAdItem
		removeAdItem.SetActive(isAdOn);

		// set restore position
		float restoreY = isAdOn ? -5.82f : -3.94f;
		restoreItem.transform.localPosition = new Vector3(0f, restoreY, -1f);

		// set gdpr setting position
		if(Platform.IsEU()) {
			float gdprY = isAdOn ? -7.25f : -5.37f;
			gdprObj.transform.localPosition = new Vector3(0f, gdprY, -1f);
		}
		else {
			gdprObj.SetActive(false);
		}
	}

	#region list
	void OnClickMusicToggle(tk2dUIToggleButton toggle) {
		BMSoundHelper.Play("button_common");
		setting.isMusicOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();

		// When music is turned on, BGM only starts in MainScene or PlayScene, and only if that
		// track is not already playing, so it is not restarted. In other scenes, turning music on
		// only enables BGM.
		BMSoundHelper.EnableBGM = toggle.IsOn;
		if (toggle.IsOn) {
			if (Scene.CurrentScene().name == "MainScene") {
				if (!BMSoundHelper.IsPlaying("bgm_main"))
					BMSoundHelper.PlayBGM("bgm_main", 0, true, true);
			}
			else if (Scene.CurrentScene().name == "PlayScene") {
				if (!BMSoundHelper.IsPlaying("bgm_play"))
					BMSoundHelper.PlayBGM("bgm_play", 0, true, true);
			}
		}
		else {
			BMSoundHelper.StopBGM(0, true, 0.5f);
		}
		// Keeps the pause popup's own music button in step when both popups are open.
		if(Scene.IsPopupOpen("PausePopup"))
			Scene.SendMessage<PausePopupHandler>("ToggleMusicButton");
	}

	void OnClickSoundToggle(tk2dUIToggleButton toggle) {
		setting.isSoundOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();
		// EnableSFX is set before the click sound plays, so turning sound on gives an audible
		// click and turning it off stays silent.
		BMSoundHelper.EnableSFX = toggle.IsOn;
		BMSoundHelper.Play("button_common");
		if(Scene.IsPopupOpen("PausePopup"))
			Scene.SendMessage<PausePopupHandler>("ToggleSoundButton");
	}

	void OnClickNotificationToggle(tk2dUIToggleButton toggle) {
		BMSoundHelper.Play("button_common");
		setting.isNotificationOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();
	}

	void OnClickFreeTileToggle(tk2dUIToggleButton toggle) {
		BMSoundHelper.Play("button_common");
		setting.isFreeTileHightlightOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();
		// Only the play scene is told about the change; elsewhere the flag is just saved.
		if(Scene.CurrentScene().name == "PlayScene")
			Scene.SendMessage<PlaySceneHandler>("ToggleUnmatchableEffect");
	}

	void OnClickShowTimeToggle(tk2dUIToggleButton toggle) {
		BMSoundHelper.Play("button_common");
		setting.isShowTimeOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();
		if(Scene.CurrentScene().name == "PlayScene")
			Scene.SendMessage<PlaySceneHandler>("ToggleTimer");
	}

	void OnClickShowGoalToggle (tk2dUIToggleButton toggle) {
		BMSoundHelper.Play("button_common");
		setting.isShowGoalsOn = toggle.IsOn;
        Data.Root.Data.gameData.SaveContext();
		if(Scene.CurrentScene().name == "PlayScene")
			Scene.SendMessage<PlaySceneHandler>("ToggleGoal");
	}

	void OnClickHowToPlay() {
		BMSoundHelper.Play("button_common");
		Scene.ShowPopup("HowToPlayPopup");
		PausePopupHandler.onClickHowToPlayAchieve?.Invoke();
	}

	void OnClickResetBoard() {
		BMSoundHelper.Play("button_common");
	}

	void OnClickRemoveAds() {
		BMSoundHelper.Play("button_common");
		CommonFunc.RemoveAd(success => {
			// Success means ads were removed, so the popup and the main scene switch to the no-ad
			// layout (false). On failure they are laid out with the ad row (true).
			SwitchRemoveAds(!success);
			if (Scene.CurrentScene().name == "MainScene") {
				Scene.SendMessage<MainSceneHandler>("SwitchButtonLayout", !success);
			}
		});
	}

	void OnClickRestore() {
		BMSoundHelper.Play("button_common");
		CommonFunc.RestorePurchase();
	}

	void OnClickGDPR() {
		BMSoundHelper.Play("button_common");
		TorroriaTools.Consent.BMConsent.ShowOptOutAdsSetting(null);
	}
	#endregion
}
