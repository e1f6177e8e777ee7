/*
 * Prices for the hint, shuffle and stuck actions come from a coin table loaded once from a text
 * resource. The row used for each action is picked by how many times that action has been used,
 * and those counts are kept in PlayerPrefs. Each instance also shows the wallet's coin count. It
 * subscribes to the wallet's item-changed callback, refreshes its text when auto-update is on, and
 * plays a coin-drop effect under the coin icon when coins are spent. OnClickShop opens the store
 * popup and pauses the play scene while it is open.
 */
using UnityEngine;
using PriveLio;

public class CoinUIControl : MonoBehaviour 
{
	public Transform iconCoinTr;

	static CoinCondition[] coinCondition;

	public static CoinCondition[] CoinCondition
	{
		get
		{
			if(coinCondition == null)
			{
				// Rows are split on newlines and then on commas, and each row must hold at least
				// four integers, because int.Parse throws on anything else.
				TextAsset txtAsset = Resources.Load("CoinSystem/Req_Coin_Table") as TextAsset;

				string[] lines = txtAsset.text.Split("\n"[0]);
				// The piece after the last newline is skipped, so "1,2,3,4\n5,6,7,8\n" splits into
				// three pieces and yields two rows.
				int lineCount = lines.Length - 1;

				coinCondition = new CoinCondition[lineCount];

				for(int i = 0; i < lineCount; ++i)
				{ 
					string[] lineComps = lines[i].Split(","[0]);

					int[] rowValues = new int[]{int.Parse(lineComps[0]), int .Parse(lineComps[1]), int.Parse(lineComps[2]), int.Parse(lineComps[3])};

					coinCondition[i] = new CoinCondition(rowValues);
				}
			}	

			return coinCondition;
		}
	}


	/// <summary>
	/// Each setter saves PlayerPrefs at once, so a count written here is stored without waiting for
	/// another save.
	/// </summary>
	public static int useHintCount 
	{
		get 
		{ 
			return PlayerPrefs.GetInt("useHintCount", 0);
		}

		set 
		{  
			PlayerPrefs.SetInt("useHintCount", value);

			PlayerPrefs.Save();
		}
	}
	
	public static int useShuffleCount
	{
		get 
		{ 
			return PlayerPrefs.GetInt("useShuffleCount", 0); 
		}

		set 
		{  
			PlayerPrefs.SetInt("useShuffleCount", value); 

			PlayerPrefs.Save();
		}
	}

	public static int useStuckedCount
	{
		get 
		{ 
			return PlayerPrefs.GetInt("useStuckedCount", 0); 
		}

		set 
		{  
			PlayerPrefs.SetInt("useStuckedCount", value); 

			PlayerPrefs.Save();
		}	

		}

	public static int GetPriceHint
	{
		get
		{
			// Use counts past the table reuse its last row: with 5 rows and useHintCount 7, row 4
			// prices the hint.
			if(useHintCount >= CoinCondition.Length)
			{
				return CoinCondition[CoinCondition.Length - 1].hint;
			}
			else
			{
				return CoinCondition[useHintCount].hint;
			}
		}
	}

	public static int GetPriceShuffle
	{
		get
		{
			if(useShuffleCount >= CoinCondition.Length)
			{
				return CoinCondition[CoinCondition.Length - 1].shuffle;
			}
			else
			{
				return CoinCondition[useShuffleCount].shuffle;
			}
		}
	}
	
	public static int GetPriceStuck
	{
		get
		{
			if(useStuckedCount >= CoinCondition.Length)
			{
				return CoinCondition[CoinCondition.Length - 1].stucked;
			}
			else
			{
				return CoinCondition[useStuckedCount].stucked;
			}
		}
	}
	
	/// <summary>
	/// Zeroing the counts sends all three prices back to the first table row.
	/// </summary>
	public static void ResetPrice()
	{
		useHintCount =0;
		useShuffleCount =0;
		useStuckedCount=0;

	}

	public static int GetCoinCount
	{
		get
		{
			return Wallet.GetItemCount("coin");
		}
	}

	public bool IsAutoUpdate
	{
		get
		{
			return isAutoUpdate;
		}

		set
		{
			isAutoUpdate = value;
		}
	}

	public void InvalidateCoinCount()
	{
		txtCoin.text = Wallet.GetItemCount("coin").ToString();
	}

	public tk2dTextMesh txtCoin;

	/// <summary>
	/// Whether this counter listens to the wallet, so each one subscribes and unsubscribes only itself.
	/// </summary>
	bool regist = false;

	GameObject resCoinDownObj;
	GameObject prevCoinObj;

	void Awake()
	{
		IsAutoUpdate = true;

		if(!regist)
		{
			regist = true;
			Wallet.itemChangedCallback += OnMsgItemChange;
		}

		resCoinDownObj = Resources.Load("CoinSystem/CoinDrop") as GameObject;
	}

	/// <summary>
	/// A negative count for "coin" replaces any earlier drop effect with a fresh one under the coin
	/// icon, which is looked up by path if not assigned.
	/// </summary>
	void OnMsgItemChange(InventoryItem item, int count)
	{
		if(item.name == "coin" && count < 0)
		{
			if(prevCoinObj != null)
			{
				Destroy(prevCoinObj.gameObject);
			}
			
			prevCoinObj = GameObject.Instantiate(resCoinDownObj) as GameObject;
			
			if(iconCoinTr == null)
			{
				iconCoinTr = GameObject.Find("Logo/iconCoin").transform;
			}

			prevCoinObj.transform.parent = iconCoinTr;
			
			prevCoinObj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f );

		}

		Debug.Log("auto update: " + IsAutoUpdate);
		if(isAutoUpdate)
		{
			InvalidateCoinCount();

		}
	}
	
	// A destroyed counter stops listening.
	void OnDestroy()
	{
		Wallet.itemChangedCallback -= OnMsgItemChange;
		regist = false;
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnClickShop()
	{
	
		PlaySceneHandler playScene = Scene.CurrentScene().GetComponent<PlaySceneHandler>();
		if(playScene != null)
		{
			playScene.PauseGame();
		}
		
		// The play scene captured above is resumed in the close callback, so pause and resume stay
		// paired.
		Scene.ShowPopup("StorePopup", null, delegate(object result){
			if(playScene != null)
			{
				playScene.ResumeGame();
			}
		});
	}

	/// <summary>
	/// The regist flag keeps this instance to at most one wallet subscription across repeated
	/// calls.
	/// </summary>
	public void SetItemChangeAction(bool isActive)
	{
		IsAutoUpdate = isActive;

		if(isActive && !regist)
		{
			regist = true;
			Wallet.itemChangedCallback += OnMsgItemChange;
		}
		
		if(!isActive && regist)
		{
			regist = false;
			Wallet.itemChangedCallback -= OnMsgItemChange;
		}
	}

	bool isAutoUpdate;
}
