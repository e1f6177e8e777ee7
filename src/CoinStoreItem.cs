/*
 * Runs one coin-store entry. Init sorts the amount into an ad-watch reward (10 or less) or a paid
 * pack, and SetItemState fills the sprites, price text and badge from the static tables. A click
 * either shows a rewarded video or runs an in-app purchase. On success, coins are added to the
 * Wallet and saved, CoinAnimation flies pooled coins to the popup's counter, and
 * SendMessageToScene tells the active scene to refresh its coin display. Init must run before any
 * click, since type and itemId are set there.
 */
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Promotion;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinStoreItem : BMRecycler
{
	[SerializeField]
	private tk2dSlicedSprite bg;
	[SerializeField]
	private GameObject itemImageRoot;
	[SerializeField]
	private tk2dSprite itemImage;
	[SerializeField]
	private tk2dTextMesh titleText;
	[SerializeField]
	private GameObject adFreeTextRoot;
	[SerializeField]
	private GameObject buttonMask;
	[SerializeField]
	private tk2dTextMesh buttonText;
	[SerializeField]
	private tk2dTextMesh buttonDownText;
	[SerializeField]
	private BoxCollider buttonCollider;
	[SerializeField]
	private tk2dSlicedSprite buttonDownSprite;
	[SerializeField]
	private tk2dSlicedSprite buttonUpSprite;
	[SerializeField]
	private GameObject btnWatchAd;
	[SerializeField]
	private GameObject exclamationMark;
	[SerializeField]
	private BoxCollider exclamationMarkCollider;
	[SerializeField]
	private GameObject arrowRoot;
	[SerializeField]
	private tk2dSprite arrowValue;

	public enum Type
	{
		REWARD,
		PURCHASE,
	}

	public System.Action onPurchased;

	public static int premiumCount = 0;

	public bool IsPurchasePossible { get; private set; }

	public int CoinAmount { get; set; }
	public Type CoinType
	{
		get { return this.type; }
	}

	private Type type;
	private string itemId;

	/// <summary>
	/// Holds the price shown on the button, keyed by coin amount. A paid amount must be one of
	/// these five keys, because any other amount above 10 throws KeyNotFoundException when Init or
	/// SetItemState looks it up.
	/// </summary>
	private static Dictionary<int, float> coinTable = new Dictionary<int, float>()
	{
		{200, 1.99f},
		{700, 4.99f},
		{1000, 7.99f},
		{1500, 10.99f},
		{3000, 19.99f}
	};

	private static Dictionary<int, string> coinSpriteTable = new Dictionary<int, string>()
	{
		{200, "coin_2"},
		{700, "coin_3"},
		{1000, "coin_4"},
		{1500, "coin_5"},
		{3000, "coin_6"},
	};

	private static Dictionary<int, string> itemIdTable = new Dictionary<int, string>()
	{
		{200, "200coins"},
		{700, "700coins"},
		{1000, "1000coins"},
		{1500, "1500coins"},
		{3000, "3000coins"},
	};

	/// <summary>
	/// Holds the suffix of the badge sprite name; for example, 700 gives "Badge_arrow_40".
	/// </summary>
	private static Dictionary<int, string> moreAmountTable = new Dictionary<int, string>()
	{
		{200, "25"},
		{700, "40"},
		{1000, "25"},
		{1500, "35"},
		{3000, "50"},
	};

	public void Init(int amount)
	{
		this.CoinAmount = amount;
		// Any amount above 10 counts as a paid pack. For example, Init(700) gives PURCHASE with
		// itemId "700coins", while Init(10) gives REWARD with the fixed id "10coins".
		if (amount > 10)
		{
			this.type = Type.PURCHASE;
			this.itemId = itemIdTable[amount];
		}
		else
		{
			this.type = Type.REWARD;
			this.itemId = "10coins";
		}

		SetItemState();
	}

	public void UpdateItem()
	{
		SetItemState();
	}

	private void SetItemState()
	{
		// Scale and availability are reset first so that repeat calls through UpdateItem start
		// from known values. Only the reward branch can set IsPurchasePossible to false, when
		// AdManager has no video ready.
		this.IsPurchasePossible = true;

		this.itemImage.scale = Vector3.one;
		if (this.type == Type.REWARD)
		{
			IsPurchasePossible = AdManager.IsPossibleToShowVideo();

			this.itemImage.SetSprite("coin_1");

			this.buttonText.text = string.Empty;
			this.buttonDownText.text = string.Empty;
			this.buttonDownSprite.SetSprite("btn_red_p");
			this.buttonUpSprite.SetSprite("btn_red");
			this.btnWatchAd.SetActive(true);
			this.arrowRoot.SetActive(false);
		}
		else
		{
			// The invariant culture keeps the decimal point fixed, so 1.99f always prints as
			// "$1.99" whatever the device locale.
			this.buttonText.text = "$" + coinTable[this.CoinAmount].ToString(System.Globalization.CultureInfo.InvariantCulture);
			this.buttonDownText.text = "$" + coinTable[this.CoinAmount].ToString(System.Globalization.CultureInfo.InvariantCulture);
			this.itemImage.SetSprite(coinSpriteTable[this.CoinAmount]);
			this.buttonDownSprite.SetSprite("btn_green_p");
			this.buttonUpSprite.SetSprite("btn_green");

			// The two largest packs are drawn at 0.8 and 0.7 of full size; every other amount
			// keeps the scale of one set above.
			if (this.CoinAmount == 1500)
			{
				this.itemImage.scale = new Vector3(0.8f, 0.8f, 1f);
			}
			else if (this.CoinAmount == 3000)
			{
				itemImage.scale = new Vector3(0.7f, 0.7f, 1f);
			}

			this.btnWatchAd.SetActive(false);
			// The 200 pack shows no arrow badge. The other packs show "Badge_arrow_" followed by
			// their moreAmountTable value.
			if (CoinAmount == 200)
				this.arrowRoot.SetActive(false);
			else
			{
				this.arrowRoot.SetActive(true);
				arrowValue.SetSprite("Badge_arrow_" + moreAmountTable[this.CoinAmount]);
			}
		}

		this.titleText.text = this.CoinAmount.ToString();
	}

	public Vector2 GetBGSize()
	{
		// Returns the bounds extents, which are half the background's world-space size; the z
		// component is dropped when the Vector3 converts to Vector2.
		return this.bg.GetComponent<MeshRenderer>().bounds.extents;
	}

	private void OnClickItem()
	{
		BMSoundHelper.Play("button_common", false, 1f);

		var curPopup = Scene.CurrentPopup();
		StorePopupHandler storePopup = null;
		// storePopup stays null when no popup is open, and the delayed callbacks below check for
		// that before resetting the coin UI.
		if (curPopup != null)
		{
			storePopup = curPopup.GetComponent<StorePopupHandler>();
			storePopup.coinUI.InvalidateCoinCount();
			storePopup.coinUI.SetItemChangeAction(false);
		}

		switch (type)
		{
			case Type.REWARD:

				// On the reward path, coins are granted and saved before the animation starts. One
				// second after the animation ends, the popup's coin UI is reset.
				ShowAdAndGetReward((success) => 
				{
					if (success)
					{
						Wallet.Gain("coin", this.CoinAmount, "ads");
						Wallet.Save();
						CoinAnimation(() =>
						{
							SendMessageToScene();
							TaskManager.DoSecondsAfter(() =>
							{
								if (storePopup != null)
								{
									storePopup.SetCoinUI(false, true);
								}
							}, 1f);
						});
					}
				});
				break;
			case Type.PURCHASE:

				// PurchaseItem has already credited and saved the rewards, so this branch only
				// shows TipPopup and runs the animation and scene refresh from its callback.
				this.PurchaseItem((success) =>
				{
					if (success)
					{
						Scene.ShowPopup("TipPopup", null, (a) =>
						{
							CoinAnimation(() =>
							{
								SendMessageToScene();
								TaskManager.DoSecondsAfter(() =>
								{
									if (storePopup != null)
									{
										storePopup.SetCoinUI(false, true);
									}
								}, 1f);
							});
						});
					}
				});
				break;
		}
	}

	/// <summary>
	/// Moves the popup's single moveCoin to the coin counter and credits 10 coins with source "ads"
	/// shortly before the move ends. With the default dur of 1, both tweens take 0.8 s, the credit
	/// lands at 0.9 s, and the coin hides at 1.0 s.
	/// </summary>
	private System.Collections.IEnumerator CoGainAnimation(float dur = 1f)
	{
		Transform from = itemImage.transform;

		var storePopup = Scene.CurrentPopup().GetComponent<StorePopupHandler>();
		var coin = storePopup.moveCoin;

		coin.SetActive(true);
		var pos = from.position;
		pos.z = -7;
		coin.transform.position = pos;

		Vector3 to = storePopup.coinUISpriteTr.position;

		HOTween.To(coin.transform, dur - 0.2f, new TweenParms().Prop("position", to).Ease(EaseType.EaseInQuad));
		HOTween.To(coin.transform, dur - 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad));

		yield return new WaitForSeconds(dur - 0.1f);

		Wallet.Gain("coin", 10, "ads");
		Wallet.Save();

		yield return new WaitForSeconds(0.1f);
		coin.SetActive(false);
		storePopup.SetCoinUI(false, true);

		SendMessageToScene();
		yield return null;
	}

	/// <summary>
	/// Spawns count pooled "CoinGetAnim" objects at the item image and sends each along a curved
	/// path to the popup's coin icon. They start 0.2 s apart after 0.5 s, so with the default of 3
	/// they start at 0.5, 0.7 and 0.9 s and the last one ends at 1.9 s. On completion, all spawned
	/// coins return to the pool, the counter is invalidated and callback runs.
	/// </summary>
	private void CoinAnimation(System.Action callback = null, int count = 3)
	{
		var storePopup = Scene.CurrentPopup().GetComponent<StorePopupHandler>();
		storePopup.SetCoinUI(true, false);
		Transform from = itemImage.transform;

		var storePopup2 = Scene.CurrentPopup().GetComponent<StorePopupHandler>();
		var coinMoveRoot = storePopup2.moveCoin;

		var pos = from.position;
		pos.z = -7;
		coinMoveRoot.transform.position = pos;


		Vector3 to = storePopup2.coinUISpriteTr.position;

		var firstPos = pos;
		storePopup2.coinGetAnimation.SetActive(false);
		storePopup2.coinGetAnimation.transform.position = to;

		List<GameObject> animationCoinList = new List<GameObject>();

		var seqId = "coinani";

		Sequence seq = new Sequence(new SequenceParms()
			.Id(seqId)
			.OnComplete((a) =>
			{
				for (int i = 0; i < animationCoinList.Count; i++)
				{
					BMPool.Abandon(animationCoinList[i]);
				}
				storePopup2.coinGetAnimation.SetActive(true);
				storePopup2.coinUI.InvalidateCoinCount();
				if (callback != null) callback();
			}));

		// The curve first passes one unit up and to the left of the start, then ends at the
		// counter. The z of -50.1 matches the depth given to each spawned coin below.
		var parameters = new Vector3[]
		{
			new Vector3(firstPos.x - 1, firstPos.y + 1, -50.1f),
			new Vector3(to.x, to.y, -50.1f),
		};

		for (int i = 0; i < count; i++)
		{
			var item = BMPool.GetItem("CoinGetAnim", coinMoveRoot.transform.parent);
			// When the pool returns null, that coin is simply skipped and fewer coins fly.
			if (item != null)
			{
				item.transform.position = new Vector3(firstPos.x, firstPos.y, -50.1f);
				item.transform.localScale = Vector3.one;
				item.transform.eulerAngles = Vector3.zero;

				animationCoinList.Add(item);

				seq.Insert(i * 0.2f + 0.5f, HOTween.To(item.transform, 1,
						new TweenParms().Prop("position",
						new PlugVector3Path(parameters, EaseType.EaseOutCubic, PathType.Curve))));
			}
		}

		// The sound plays at 1.2 s on the sequence timeline, however many coins were spawned.
		seq.InsertCallback(1.2f, () => BMSoundHelper.Play("coin_get", false, 1f));

		seq.Play();
	}

	/// <summary>
	/// When no video can be shown, nothing happens and callback is never invoked. After a video,
	/// interstitials are skipped for 30 s and the logged value is CoinAmount / 10 (1 for 10 coins),
	/// then success is passed on.
	/// </summary>
	private void ShowAdAndGetReward(Action<bool> callback = null)
	{
		if (AdManager.IsPossibleToShowVideo())
		{
			AdManager.ShowVideo("videoReward",
				(success) =>
				{
					AdManager.SkipInterstitial(30f);

					DWATTHelper.logEvent("economy", "Reward_Ads", "Coin", 0, CoinAmount / 10f);
					if (callback != null) callback(success);
				}, 0);
		}
	}

	private void PurchaseItem(Action<bool> callback = null)
	{
		ShopItem shopItem = PriveLio.Context.UncleBill.GetShopItemByID(this.itemId);
		Debugger.Assert(shopItem != null, "PurchasePackage - Shop item is null");

		// The screen stays locked while the store request is pending; the result callback unlocks
		// it on both success and failure.
		Scene.Lock("Loading...");

		PriveLio.Store.UncleBill.AskForBuy(shopItem.GetPriceID(), shopItem.consumable,
			(success) =>
			{
				Scene.Unlock();

				if (success)
				{
					// Credits come from the shop item's reward list, not from CoinAmount, and are
					// saved once after all of them are added.
					foreach (var reward in shopItem.rewards)
					{
						Wallet.Gain(reward.itemId, reward.count, "iap");
					}
					Wallet.Save();
				}

				if (callback != null) callback(success);
			});
	}

	private void SendMessageToScene()
	{
		Debugger.Assert(Scene.CurrentScene() != null, "StoreItem.SendMessageToScene - Scene.CurrentScene is null");

		// Each known menu scene gets a RefreshCoinUI message sent to its handler. In PlayScene,
		// the overlay's coin UI is invalidated directly. Any other scene name does nothing.
		switch (Scene.CurrentScene().name)
		{
			case "MainScene":
				{
					Scene.SendMessage<MainSceneHandler>("RefreshCoinUI", null, SendMessageOptions.RequireReceiver);
					break;
				}
			case "PackageScene":
				{
					Scene.SendMessage<PackageSceneHandler>("RefreshCoinUI", null, SendMessageOptions.RequireReceiver);
					break;
				}
			case "LevelScene":
				{
					Scene.SendMessage<LevelSceneHandler>("RefreshCoinUI", null, SendMessageOptions.RequireReceiver);
					break;
				}

			case "QuestScene":
				{
					Scene.SendMessage<QuestSceneHandler>("RefreshCoinUI", null, SendMessageOptions.RequireReceiver);
					break;
				}

			case "PlayScene":
				{
					GameObject.FindWithTag("_OverlayRoot").GetComponentInChildren<PlayOverlayHandler>();
					PlayOverlayHandler.Instance.GetCoinUI.InvalidateCoinCount();

					break;
				}
		}
	}

	private void OnClickAdfreeIcon()
	{
		BMSoundHelper.Play("button_common", false, 1f);
		Scene.ShowPopup("TipPopup", null, null);
	}
}
