/*
 * Drives the board continue popup. It plays sounds on entering and leaving, and each button closes
 * the popup with a result string: Cancel for close, New for no, and Continue for yes.
 */
using UnityEngine;

public class BoardContinuePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	[SerializeField]
	private Camera cam;

	[SerializeField]
	private GameObject curtain;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup_in", false, 1f);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popup_out", false, 1f);
	}

	/// <summary>
	/// Escape also gives Cancel, but it plays no button click sound.
	/// </summary>
	private void OnEscape()
	{
		Scene.ClosePopup("BoardContinuePopup", "Cancel");
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("button_common", false, 1f);
		Scene.ClosePopup("BoardContinuePopup", "Cancel");
	}

	private void OnClickNo()
	{
		BMSoundHelper.Play("button_common", false, 1f);
		Scene.ClosePopup("BoardContinuePopup", "New");
	}

	private void OnClickYes()
	{
		BMSoundHelper.Play("button_common", false, 1f);
		Scene.ClosePopup("BoardContinuePopup", "Continue");
	}
}
