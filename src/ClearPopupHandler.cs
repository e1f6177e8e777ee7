/*
 * Runs the level-clear popup. OnEnterPopup unpacks the five-item parameter array from the play
 * scene and records the clear in saved level and package data: best time, stars, clear count and
 * next-level unlock. It then fills the time texts and starts the star, firework and best-badge
 * effects through coroutines and HOTween sequences. After that it picks at most one follow-up
 * popup, package clear first and otherwise the rate prompt, and shows either the ad button or the
 * normal button depending on ad readiness. Every close path goes through OnBeforeClosePopup, which
 * stops the effects, flies coins to the coin UI, credits the wallet and only then closes with a
 * result string; wouldReward and isClosing carry state across these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PriveLio;

using PriveLio.Diagnostics;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;





public class ClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	[SerializeField] private tk2dTextMesh clearTimeText = null;
	[SerializeField] private tk2dTextMesh bestTimeText = null;
	[SerializeField] private tk2dTextMesh mileStoneText = null;

	[SerializeField] private GameObject fireWork = null;
	[SerializeField] private ParticleSystem firstFirework = null;
    [SerializeField] private Animator starAnimator = null;
    
    [SerializeField] private ParticleSystem[] starAppears = null;

    [SerializeField] private ParticleSystem starEffect = null;
	[SerializeField] private ParticleSystem starEffectFlare = null;
	[SerializeField] private ParticleSystem starEffectShine = null;

	[SerializeField] private ParticleSystem star3Effect = null;
	[SerializeField] private ParticleSystem star2Effect = null;
	[SerializeField] private ParticleSystem star1Effect = null;

	[SerializeField] private tk2dSprite bestBadge = null;
	[SerializeField] private ParticleSystem badgeParticle;
	[SerializeField] private ParticleSystem badgeParticle2;

	[SerializeField] private GameObject closeBtn = null;
	[SerializeField] private GameObject nextBtn = null;
	[SerializeField] private GameObject exitBtn = null;
	[SerializeField] private GameObject replayBtn = null;

	[SerializeField]
	private GameObject moveCoin = null;
	[SerializeField]
	private CoinUIControl coinUI = null;

	[SerializeField]
	private Transform coinUISpriteTr;

	/// <summary>
	/// Used as a pair: index 1 is shown while the win-reward video ad is ready, index 0 otherwise
	/// and again after the ad has been watched.
	/// </summary>
	public GameObject[] buttons;

	/// <summary>
	/// Raised only the first time the player accepts the rate prompt.
	/// </summary>
	public static Action onRated;
	/// <summary>
	/// Receives the saved total star count after each clear is recorded.
	/// </summary>
	public static Action<int> onChangeTotalStarCount;
	
	private List<ParticleSystem> fireworkParticles = new List<ParticleSystem>();
	/// <summary>
	/// Reported in SendLevelClearData; the star effects take their count as a parameter instead of
	/// reading this field.
	/// </summary>
	private int starCount = 1;
	private int hintUsedCount, shuffleUsedCount, resurgenceUsed;
	
	private float clearTime = 0;
	private float bestTime = 0;
	
	private bool isClosing;
	private Level currentLevel;

	public tk2dTextMesh rewardText;
	public tk2dTextMesh mileStoneTextSliced;

	/// <summary>
	/// Coin reward shown on the popup: copied from PlaySceneHandler on entry, raised by the ad
	/// bonus, and reset to 0 once credited to the wallet; a value above 0 at close triggers the
	/// coin flight.
	/// </summary>
	int wouldReward = 0;
	
	/// <summary>
	/// Collects the firework's child particle systems once, so fireWork must be assigned before the
	/// object wakes.
	/// </summary>
	private void Awake()
	{
		foreach (ParticleSystem ps in fireWork.GetComponentsInChildren<ParticleSystem>())
		{
			fireworkParticles.Add(ps);
		}
	}

	public void DoDataExchange() { }

	/// <summary>
	/// Expects param as object[] {float clearTime, Level, int hints, int shuffles, int resurgence};
	/// each element is unboxed with a cast, so a boxed value of another type (a double, say)
	/// throws.
	/// </summary>
	public void OnEnterPopup(object param)
	{
		BMSoundHelper.StopBGM(fadeOut: true, fadeSeconds: 0.5f);
		BMSoundHelper.Play("popup_in");
		BMSoundHelper.Play("popup_clear");
		SDKManager.ShowNative();
		isClosing = false;

		Data.Package package = null;
		if (param != null && param is object[])
		{
			object[] paramArr = (object[])param;
			
			Debugger.Assert(paramArr.Length == 5);
			clearTime = (float)paramArr[0];
			currentLevel = (Level)paramArr[1];
			hintUsedCount = (int)paramArr[2];
			shuffleUsedCount = (int)paramArr[3];
			resurgenceUsed = (int)paramArr[4];
			
			Debugger.Assert(currentLevel != null);
			Debugger.Assert(currentLevel.PackNumber >= 0);
			Debugger.Assert(currentLevel.LevelNumber >= 0);

			package = DataContainer<Data.Root>.Data.packages[currentLevel.PackNumber];
			package.record.lastLevelIndex = currentLevel.LevelNumber;
			package.SaveContext();
			
			// Update next level
			Data.Level currentLevelData = package.levels[currentLevel.LevelNumber]; 
			// Unlocks the following level only when one exists in this package, and saves it only
			// if it was still locked.
			if (currentLevelData.index + 1 < package.levels.Length)
			{
				Data.Level nextLevel = package.levels[currentLevel.LevelNumber + 1];
				if (!nextLevel.record.isOpened)
				{
					nextLevel.record.isOpened = true;
					nextLevel.SaveContext();
				}
			}

			// A saved best time of 0 means no record yet, so the first clear always counts as a
			// new record.
			bestTime = currentLevelData.record.bestTime;
			
			clearTimeText.text = CommonFunc.FloatToTimeFormat(clearTime);
			
			bool isNewRecord = false;
			
			// Chooses between Next and Exit before this clear's clearCount increment further down.
			SwitchNextButton(currentLevel);

			bestBadge.gameObject.SetActive(false);
			// Example: saved best 95, clear 87.6 gives a new record; the text shows 87.6 while the
			// saved record holds the int cast, 87.
			if (bestTime == 0 || clearTime < bestTime)
			{
				isNewRecord = true;
				bestTime = clearTime;
				currentLevelData.record.bestTime = (int)clearTime;
				currentLevelData.SaveContext();
			}
			bestTimeText.text = CommonFunc.FloatToTimeFormat(bestTime);

			mileStoneText.text = CommonFunc.FloatToTimeFormat(currentLevel.TimeMileStone);
			// The sliced milestone is the milestone stretched by 20%, e.g. 100 s becomes 120 s.
			mileStoneTextSliced.text = CommonFunc.FloatToTimeFormat(currentLevel.TimeMileStone * 1.2f);
			PlayFireWork();

			// Stars are only raised, so replaying a level with fewer stars keeps the earlier
			// count.
			if (currentLevelData.record.earnedStar == 0
			    || currentLevelData.record.earnedStar < currentLevel.BrightStarCount)
			{
				currentLevelData.record.earnedStar = currentLevel.BrightStarCount;
				currentLevelData.SaveContext();
			}

			currentLevelData.record.clearCount++;
			currentLevelData.SaveContext();

			// The coin UI stays hidden until the coin flight in CoinAnimation turns it on.
			coinUI.gameObject.SetActive(false);
			coinUI.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();

			wouldReward = PlaySceneHandler.wouldReward;
			DWATTHelper.logEvent("economy", "Clear", "Coin", 0, wouldReward / 10f);

			rewardText.text = "+" + wouldReward.ToString();
			PlayClearEffect(currentLevel.BrightStarCount, isNewRecord);
			
			if (onChangeTotalStarCount != null)
			{
				onChangeTotalStarCount(DataContainer<Data.Root>.Data.TotalStarCount);
			}

			// The level is reported 1-based, hence LevelNumber + 1.
			TJGameInfo(currentLevel.PackNumber, currentLevel.LevelNumber + 1, package.display);
		}

		// A clear discards the in-progress saved game unless the daily-save flag is set.
		if (DataContainer<Data.Root>.Data.gameData.record.isSaveGameDaily == false)
		{
			DataContainer<Data.Root>.Data.gameData.DeleteSavedGame();
		}

		// The package-clear popup takes precedence; the rate prompt is only considered when no
		// package-clear popup is shown.
		if (!package.record.isCleared && IsPackageCleared(currentLevel.PackNumber))
		{
			package.record.isCleared = true;
			package.SaveContext();

			Scene.ShowPopup("PackageClearPopup", false);
		}
		else if (IsPossibleToShowRate())
		{
			// isRatePopupOpened and the stored rateDate both feed IsPossibleToShowRate, limiting
			// the prompt to once per run and once per day; the round-trip "o" format is what
			// TryParse reads back there.
			Director.isRatePopupOpened = true;
			DataContainer<Data.Root>.Data.gameData.record.rateDate = DateTime.Now.ToString("o");
			DataContainer<Data.Root>.Data.gameData.SaveContext();
			Scene.ShowPopup("HavingFunPopup", null, OnCloseHavingFunPopup);
		}

		if (SDKManager.IsAdReady("level_win_mfzs"))
		{
			isReadyVideoAds = true;

			buttons[0].SetActive(false);
			buttons[1].SetActive(true);
		}
		else
		{
			isReadyVideoAds = false;

			buttons[0].SetActive(true);
			buttons[1].SetActive(false);
		}
    }

	/// <summary>
	/// levelKey numbers levels across packages with a stride of 90: pack 2 with 1-based level 5
	/// gives L_185.
	/// </summary>
	private void TJGameInfo(int packIndex, int index, string packName)
	{
		//每次选关增加Key统计功能
		var kv = new Dictionary<string, string>();
		kv.Add("success", index.ToString());
		string packEventKey = "NORMAL_" + packName;
		string levelKey = "L_" + (packIndex * 90 + index);

		Wb.TjManager.Instance.TJCustomEvent(packEventKey, kv);
        //关卡结束 
        
        Wb.TjManager.Instance.FinishLevel( levelKey, "");

		Debug.Log("通常关卡闯关成功，上报数据");
		Debug.Log("key1:" + levelKey);
	}

	

	/// <summary>
	/// Result of the having-fun prompt: null does nothing, true leads to the rate popup, false to
	/// the feedback popup.
	/// </summary>
	private void OnCloseHavingFunPopup(object isPositive)
	{
		if (isPositive != null)
		{
			if ((bool)isPositive)
			{
				Scene.ShowPopup("RatePopup", null, (accepted) => {
					// accepted is unboxed with a cast, so the callback must always pass a bool.
					if ((bool)accepted)
					{
						PriveLio.Store.UncleBill.OpenStore();
						
						// isRated is set after this check, so onRated fires only on the first
						// accepted rating.
						if (!DataContainer<Data.Root>.Data.gameData.record.isRated && onRated != null)
						{
							onRated();
						}
						
						DataContainer<Data.Root>.Data.gameData.record.isRated = true;
						DataContainer<Data.Root>.Data.gameData.SaveContext();
					}
				});
			}
			else
			{
				Scene.ShowPopup("FeedbackPopup", null, (accepted) => {
					if ((bool)accepted)
					{
						BMCommon.Share.SendFeedback();
					}
				});
			}
		}
	}

	/// <summary>
	/// Event name is LevelClear_&lt;pack display&gt;_&lt;level index&gt;; the value joins clear
	/// time, clear count, the starCount field, hints and shuffles with pipes.
	/// </summary>
	private void SendLevelClearData()
	{
		Data.Package package = DataContainer<Data.Root>.Data.packages[currentLevel.PackNumber];
		Data.Level level = package.levels[currentLevel.LevelNumber];
		string levelName = string.Format("LevelClear_{0}_{1}", package.display, level.index);
		string value = string.Format("{0}|{1}|{2}|{3}|{4}", clearTime, level.record.clearCount, starCount, hintUsedCount, shuffleUsedCount);
		DWATTHelper.logEvent(levelName, value);
	}

	private void SendPackageClearData(int packNum)
	{
		string id = "PackageClear";
		string value = string.Format("{0}", packNum);
		DWATTHelper.logEvent(id, value);
	}

    /// <summary>
    /// With the whole package cleared, Next shows unless this is the last level; otherwise Next
    /// shows only if some later level is still uncleared, so uncleared earlier levels alone lead to
    /// Exit.
    /// </summary>
    private void SwitchNextButton(Level current)
    {
	    Data.Package package = DataContainer<Data.Root>.Data.packages[current.PackNumber];
	    
	    if (IsPackageCleared(current.PackNumber))
	    {
		    if (current.LevelNumber == package.levels.Length - 1)
		    {
			    exitBtn.SetActive(true);
			    nextBtn.SetActive(false);
		    }
		    else
		    {
				exitBtn.SetActive(false);
				nextBtn.SetActive(true);
			}
	    }
	    else
	    {
		    if (HasNotClearedLevel(current))
		    {
			    exitBtn.SetActive(false);
			    nextBtn.SetActive(true);
		    }
		    else
		    {
			    exitBtn.SetActive(true);
			    nextBtn.SetActive(false);
		    }
	    }
    }

    /// <summary>
    /// Scans only levels after the current one and returns true at the first with clearCount 0; for
    /// the last level the loop does not run and the result is false.
    /// </summary>
    private bool HasNotClearedLevel(Level current)
    {
        int packNum = current.PackNumber;
        int lvNum = current.LevelNumber + 1;

	    var result = false;

	    for (var i = lvNum; i < DataContainer<Data.Root>.Data.packages[packNum].levels.Length; i++)
	    {
		    if (DataContainer<Data.Root>.Data.packages[packNum].levels[i].record.clearCount == 0)
		    {
			    result = true;
			    break;
		    }
	    }
	    
	    return result;
	}

	private void SkipEffects()
	{
	}

    /// <summary>
    /// The badge starts transparent at 5x scale, then over 0.2 s shrinks to 1x and fades in
    /// together, both tweens inserted at time 0; OnStart reveals it, since it was hidden on entry,
    /// and OnComplete plays the sound and particles.
    /// </summary>
    private void AnimateBestBadge()
    {
	    Color from = bestBadge.color;
	    Color to = bestBadge.color;
	    from.a = 0;
	    to.a = 1;
	    bestBadge.color = from;
		bestBadge.scale = new Vector3(5, 5, 1);

	    SequenceParms parms = new SequenceParms();
		parms.OnStart(() => { 
			bestBadge.gameObject.SetActive(true); 
		});
		parms.OnComplete(() => {
			BMSoundHelper.Play("best_time");
            badgeParticle.Play();
			badgeParticle2.Play();
		});

		Sequence seq = new Sequence(parms);
	    seq.Insert(0, HOTween.To(bestBadge, 0.2f, new TweenParms().Prop("scale", new Vector3(1.0f, 1.0f, 1)).Ease(EaseType.EaseInCubic)));
	    seq.Insert(0, HOTween.To(bestBadge, 0.2f, new TweenParms().Prop("color", to)));
	    seq.Play();
    }

    /// <summary>
    /// Refreshes the overlay's coin count so coins credited during the close animation show after
    /// the popup goes.
    /// </summary>
    public void OnLeavePopup() 
    {
		BMSoundHelper.Play("popup_out");
		SDKManager.CloseNative();

		if (CrossPromotionManagerV2.Instance.state == CP_State.SHOW)
		{
			CrossPromotionManagerV2.Instance.Hide();
		}

		if (PlayOverlayHandler.Instance != null)
		{
			PlayOverlayHandler.Instance.GetCoinUI.InvalidateCoinCount();
		}
	}

    private void PlayFireWork()
    {
        fireWork.SetActive(true);
    }

    /// <summary>
    /// Particles are cleared before deactivation so the next activation starts without leftovers;
    /// deactivating also ends the CoPlayFireWorkSound loop.
    /// </summary>
    private void StopFireWork()
    {
        foreach (ParticleSystem ps in fireWork.GetComponentsInChildren<ParticleSystem>())
        {
            ps.Clear();
        }
        fireWork.SetActive(false);
    }

	private void PlayClearEffect(int starCount, bool isBestTime)
	{
		StartCoroutine(CoPlayClearEffect(starCount, isBestTime));
	}

	/// <summary>
	/// Per-star delay is the total effect time divided by the star count: 3 stars give 1.33/3 ≈
	/// 0.44 s each, 2 give 0.5 s, 1 gives 0.66 s. After the star sounds come the end effect, the
	/// firework sound loop and the optional best badge.
	/// </summary>
	private IEnumerator CoPlayClearEffect(int starCount, bool isBestTime)
	{
		Debugger.Assert(starCount <= 3);
		float effectTime = 0;
		switch (starCount)
		{
			case 3:
				effectTime = 1.33f;
				break;
			case 2:
				effectTime = 1.0f;
				break;
			case 1:
				effectTime = 0.66f;
				break;
		}
		float waitSec = effectTime / starCount;

		yield return new WaitForSeconds(AnimationTime.STAR_ANIM_DELAY);

		PlayStarAppears(starCount);

		for (int i = 1; i <= starCount; i++)
		{
			BMSoundHelper.Play("clear_star" + starCount);
			yield return new WaitForSeconds(waitSec);
		}

		PlayStarEffect(starCount);
		// Started by name so OnBeforeClosePopup can stop it with StopCoroutine(string), which only
		// stops coroutines started by name.
		StartCoroutine("CoPlayFireWorkSound");

		if (isBestTime)
		{
			AnimateBestBadge();
		}
	}

	/// <summary>
	/// Samples the first firework once per particle lifetime and plays the firework sound when the
	/// particle count has risen since the last sample, i.e. a new burst; it ends once fireWork is
	/// deactivated.
	/// </summary>
	private IEnumerator CoPlayFireWorkSound()
	{
		int particleCount = 0;
		while (fireWork.activeSelf)
		{
			int count = firstFirework.particleCount;
			if (count > particleCount)
			{
				BMSoundHelper.Play("clear_fireworks");
			}
			particleCount = count;
			yield return new WaitForSeconds(firstFirework.startLifetime);
		}
	}

    private void OnEscape()
    {
		// Escape acts like the close button and closes with result "Exit".
		OnBeforeClosePopup(() => Scene.ClosePopup("ClearPopup", "Exit"));
    }

	bool isReadyVideoAds;
	/// <summary>
	/// On a successful video the reward counts up to the bonus amount, and buttons[0] replaces the
	/// ad button.
	/// </summary>
	private void OnClickWatchAds()
	{
		BMSoundHelper.Play("button_common");
		SDKManager.ShowVideo("level_win_mfzs", (bool success) => {
			if(success)
			{
				StartCoroutine(CoUpdateCoinText());

				DWATTHelper.logEvent("economy", "Clear_Ads", "Coin", 0, wouldReward / 10f);

				buttons[0].SetActive(true);
				buttons[1].SetActive(false);
			}
		});
	}

	/// <summary>
	/// Counts up one coin per tick so the whole count takes about one second: with
	/// GAIN_REWARD_FACTOR 2 and a reward of 50, the target is 100 and the tick 1/50 = 0.02 s.
	/// </summary>
	IEnumerator CoUpdateCoinText()
	{
		yield return new WaitForSeconds(0.1f);

		int targetReward = Director.GAIN_REWARD_FACTOR * wouldReward;
		float tick = 1f / (targetReward - wouldReward);
		while (wouldReward < targetReward)
		{
			wouldReward++;
			rewardText.text = "+" + wouldReward;
			yield return new WaitForSeconds(tick);
		}
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("button_common");

		OnBeforeClosePopup(() => Scene.ClosePopup("ClearPopup", "Exit"));
    }

    private void OnClickNext()
    {
	    BMSoundHelper.Play("button_common");
        
	    OnBeforeClosePopup(() => Scene.ClosePopup("ClearPopup", "Next"));
    }

    private void OnClickClear()
    {
		BMSoundHelper.Play("button_common");

		OnBeforeClosePopup(() => Scene.ClosePopup("ClearPopup", "Clear"));
    }

    private void OnClickReplay()
    {
	    BMSoundHelper.Play("button_common");

	    OnBeforeClosePopup(() => Scene.ClosePopup("ClearPopup", "Replay"));
    }

    /// <summary>
    /// isClosing makes repeated taps run this once per opening; OnEnterPopup resets it. With a
    /// pending reward, onDone runs only after the coin flight has credited the wallet.
    /// </summary>
    private void OnBeforeClosePopup(Action onDone)
    {
	    if (isClosing == false)
	    {
		    isClosing = true;
		    StopCoroutine("CoPlayFireWorkSound");
		    StopFireWork();
		    StopStarAppears();
		    StopStarEffect();

			if (wouldReward > 0)
			{
				CoinAnimation(wouldReward, onDone);
			}
			else
			{
				onDone();
			}
		}
    }

    /// <summary>
    /// Runs CoGainAnimation, then after tick + 0.5 s hides the moving coin and the coin UI and
    /// calls onDone.
    /// </summary>
    private IEnumerator CoGainCoin(Action onDone, int amount, float tick)
    {
	    StartCoroutine(CoGainAnimation(tick, amount));
	    yield return new WaitForSeconds(tick + 0.5f);

	    moveCoin.SetActive(false);
	    coinUI.gameObject.SetActive(false);
	    onDone();
    }

    /// <summary>
    /// The tweens take dur - 0.2 s and the wallet is credited at dur - 0.1 s, just after the coin
    /// arrives; zeroing wouldReward keeps a later close from paying again.
    /// </summary>
    private IEnumerator CoGainAnimation(float dur, int amount)
    {
	    Transform from = rewardText.transform.GetChild(0);
	    Transform to = coinUISpriteTr;

		coinUI.InvalidateCoinCount();
		coinUI.gameObject.SetActive(true);

		moveCoin.transform.SetParent(transform, true);
	    moveCoin.SetActive(true);
	    Vector3 fromV = from.position;
	    fromV.z = -5;
	    moveCoin.transform.position = fromV;
	    Vector3 toV = to.position;
	    HOTween.To(moveCoin.transform, dur - 0.2f, new TweenParms().Prop("position", toV).Ease(EaseType.EaseInBack));
	    HOTween.To(moveCoin.transform, dur - 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad));
        
	    yield return new WaitForSeconds(dur - 0.1f);
        
        Wallet.Gain("coin", amount);
        Wallet.Save();
        
	    BMSoundHelper.Play("coin_get");
        
        coinUI.InvalidateCoinCount();
        
        wouldReward = 0;
        yield return null;
    }

	/// <summary>
	/// Spawns count pooled coins (3 by default) that fly on curved paths to the coin UI. Coin i
	/// starts at i*0.2 + 0.5 s and takes 1 s, so with 3 coins the last lands at 1.9 s. The wallet
	/// credit, pool return, reward reset and callback all run in the sequence's OnComplete, so the
	/// popup closes only after the coins land.
	/// </summary>
	private void CoinAnimation(int amount, Action callback = null, int count = 3)
	{
		coinUI.InvalidateCoinCount();
		coinUI.gameObject.SetActive(true);

		Transform from = rewardText.transform.GetChild(0);
		Transform to = coinUISpriteTr;

		Vector3 fromV = from.position;
		fromV.z = -5;
		Vector3 toV = to.position;

		GameObject tempObj = null;
		Vector3 FirstPos = fromV;

		var animationCoinList = new List<GameObject>();

		var triggerId = "coinani";

		var anim = new Sequence(new SequenceParms().Id(triggerId).OnComplete(
			(a) =>
			{

				foreach (var item in animationCoinList)
				{
					BMPool.Abandon(item);
				}

				Wallet.Gain("coin", amount);
				Wallet.Save();

				BMSoundHelper.Play("coin_get");

				coinUI.InvalidateCoinCount();

				wouldReward = 0;

				if (callback != null)
				{
					callback();
				}
			}, new object[]{ }
		));

		for (var i = 0; i < count; i++)
		{
			// A null pool item is skipped and gets no tween.
			tempObj = BMPool.GetItem("CoinGetAnim", moveCoin.transform.parent);

			if (tempObj != null)
			{
				tempObj.transform.position = new Vector3(FirstPos.x, FirstPos.y, -50.1f);
				tempObj.transform.localScale = Vector3.one;
				tempObj.transform.eulerAngles = Vector3.zero;

				animationCoinList.Add(tempObj);

				Vector3[] pathPoints = {
					new Vector3( FirstPos.x - 1f,  FirstPos.y + 1f, -50.1f),
					new Vector3( toV.x, toV.y, -50.1f),
					
			};
				anim.Insert(i * 0.2f + 0.5f, HOTween.To(tempObj.transform, 1f, new TweenParms().Prop("position", new PlugVector3Path(pathPoints, EaseType.EaseOutCubic, PathType.Curved))));
			}
		}

		// An extra coin sound plays mid-flight at 1.2 s, besides the one played on completion.
		anim.InsertCallback(1.2f, () => BMSoundHelper.Play("coin_get"));
		anim.Play();
	}

	/// <summary>
	/// Toggles the colliders of the close, next and replay buttons; the exit button is left as is.
	/// </summary>
	private void SetButtonActive(bool isActive)
    {
        closeBtn.GetComponent<BoxCollider>().enabled = isActive;
        nextBtn.GetComponent<BoxCollider>().enabled = isActive;
        replayBtn.GetComponent<BoxCollider>().enabled = isActive;
    }

    /// <summary>
    /// Particles are cleared before reactivating; the animator state is picked by name, star1 to
    /// star3.
    /// </summary>
    private void PlayStarAppears(int starCount)
    {
        foreach (ParticleSystem ps in starAppears)
        {
            ps.Clear();
            ps.gameObject.SetActive(true);
        }
        
        starAnimator.Play("star" + starCount);
    }

    private void StopStarAppears()
    {
        foreach (ParticleSystem ps in starAppears)
        {
            ps.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flare, shine and the third star show only for 3 stars, the second star for 2 or more, the
    /// first for 1 or more.
    /// </summary>
    private void PlayStarEffect(int count)
    {
	    starEffectFlare.gameObject.SetActive(count == 3);
	    starEffectShine.gameObject.SetActive(count == 3);

        star3Effect.gameObject.SetActive(count == 3);
        star2Effect.gameObject.SetActive(count >= 2);
        star1Effect.gameObject.SetActive(count >= 1);
		starEffect.Play();
    }

    private void StopStarEffect()
    {
	    starEffect.Clear();
	    starEffect.Stop();
    }

    /// <summary>
    /// True when the package's ClearedLevelCount equals its level count.
    /// </summary>
    private bool IsPackageCleared(int packNumber)
    {
	    Data.Package p = DataContainer<Data.Root>.Data.packages[packNumber];
	    return p.levels.Length == p.ClearedLevelCount;
    }
    
    /// <summary>
    /// The prompt requires all of these: not the first run, not already shown this run, not rated
    /// yet, total clears exactly 10 or a multiple of 30 (30, 60, …), and either no stored date or
    /// at least one full day since it; an unparseable date imposes no cooldown.
    /// </summary>
    private bool IsPossibleToShowRate()
    {
		if(BMPlatform.isFirstRun)
			return false;

		if (Director.isRatePopupOpened)
			return false;
		
		if (DataContainer<Data.Root>.Data.gameData.record.isRated)
			return false;

		if( !(DataContainer<Data.Root>.Data.TotalClearedCount == 10 || DataContainer<Data.Root>.Data.TotalClearedCount % 30 == 0) )
			return false;

		string dateStr = DataContainer<Data.Root>.Data.gameData.record.rateDate;
		if (string.IsNullOrEmpty(dateStr))
			return true;

		DateTime lastPopupAt;
		if (DateTime.TryParse(dateStr, out lastPopupAt))
		{
			TimeSpan span = DateTime.Now - lastPopupAt;
			if (span.Days < 1)
				return false;
		}

		return true;
    }
}
