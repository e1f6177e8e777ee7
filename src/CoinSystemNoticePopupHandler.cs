/*
 * Shows a coin reward handed in when the popup opens and grants it when the popup leaves, then
 * refreshes the main scene's coin display if that scene is current and logs the amount divided by
 * ten.
 */
using UnityEngine;

public class CoinSystemNoticePopupHandler : MonoBehaviour, IPopupWnd 
{
	int reward;

	public tk2dTextMesh txtReward;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void DoDataExchange()
	{
	
	}

	public void  OnEnterPopup (object param)
	{
		// param must be a boxed int; any other type makes this cast throw.
		reward = (int)param;

		BMSoundHelper.Play("popup_in");

		txtReward.text = reward.ToString();
	}
	public void  OnLeavePopup ()
	{
		BMSoundHelper.Play("popup_out");


		PriveLio.Wallet.Gain("coin", reward, null);

		MainSceneHandler mainScene = Scene.CurrentScene().GetComponent<MainSceneHandler>();
		if(mainScene != null)
		{
			mainScene.RefreshCoinUI();
		}

		DWATTHelper.logEvent("economy", "Default", "Coin", 0, reward / 10f);
	}
	
	void OnEscape()
	{
		Scene.ClosePopup("CoinSystemNoticePopup");
	}
	
	void OnClickClose()
	{
		BMSoundHelper.Play("button_common");
		Scene.ClosePopup("CoinSystemNoticePopup");
	}
}
