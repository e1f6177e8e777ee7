/*
 * Drives the daily-challenge screen, where a horizontal pager holds one DailyPaint per daily pack
 * and a calendar of 31 pooled DayItem cells shows the month of the current page. Entering the
 * scene builds the cells and pages, moves to the requested page and selects a day. Page changes
 * refill the calendar and drop the selection. A tap on a cell raises DayItem.onClickDay, and the
 * handler uses it to toggle the selection, light the matching piece on the current paint and set
 * up the start button. Play then opens PlayScene, sometimes after a saved-game prompt or a
 * rewarded video.
 */
using PriveLio;
using PriveLio.Diagnostics;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Obdatec;
using Data;

#region DailySceneHandler

public class DailySceneHandler : MonoBehaviour, IGameScene, IHandlerBase, IScrollLevel, IScrollPage
{
	/// <summary>
	/// Records where the scene was entered from, which decides what OnEnterScene reads from its
	/// parameter and where Back goes.
	/// </summary>
	public enum PrevScene
	{
		NORMAL,
		LEVEL,
		PLAY,
	}

	[SerializeField]
	private Camera cam;

	[SerializeField]
	private GameObject curtain;

	[SerializeField]
	private tk2dUIScrollPage pager;

	[SerializeField]
	private GameObject paints;

	[SerializeField]
	private GameObject calendarRoot;

	[SerializeField]
	private GameObject startBtnBlocker;

	[SerializeField]
	private tk2dTextMesh startText;

	[SerializeField]
	private GameObject startIcon;

	[SerializeField]
	private ParticleSystem startBtnEffect;

	[SerializeField]
	private GameObject rightBtn;

	[SerializeField]
	private GameObject leftBtn;

	[SerializeField]
	private tk2dTextMesh monthName;

	[SerializeField]
	private tk2dTextMesh yearTxt;

	[SerializeField]
	private GameObject startBtn;

	private static readonly float DAY_ITEM_GAP_X = 1.4f;

	private static readonly float DAY_ITEM_GAP_Y = 0.85f;

	/// <summary>
	/// Layout origin and row gap for calendar cells in the calendar root's local space.
	/// UpdateCalendar moves the start X by -0.5 and uses a literal 1.6 column step.
	/// </summary>
	private static readonly float DAY_ITEM_START_X = -4.2f;

	private static readonly float DAY_ITEM_START_Y = 2.9f;

	private PrevScene prevScene;

	private bool isFromLevelScene;

	/// <summary>
	/// Pack and last level handed in from LEVEL. Back passes them back so that scene can restore
	/// them.
	/// </summary>
	private int levelScenePack;

	private int levelSceneLastLevel;

	public void DoDataExchange()
	{

	}

#region Init
	/// <summary>
	/// The Gregorian calendar supplies the days per month and the weekday of the 1st for the grid.
	/// </summary>
	private Calendar calendar = new GregorianCalendar();

	/// <summary>
	/// Holds 31 pooled cells, one for each possible day of a month, built once and reused across
	/// pages and scene visits.
	/// </summary>
	private List<DayItem> dayItems = new List<DayItem>();

	private void Awake()
	{
        // Maps both English and native month names to the native name. UpdateCalendar looks up the
        // invariant English name here.
        monthNameNative = new Dictionary<string, string>()
        {
            {"一月", "一月"},
            {"二月", "二月"},
            {"三月", "三月"},
            {"四月", "四月"},
            {"五月", "五月"},
            {"六月", "六月"},
            {"七月", "七月"},
            {"八月", "八月"},
            {"九月", "九月"},
            {"十月", "十月"},
            {"十一月", "十一月"},
            {"十二月", "十二月"},
            {"January", "一月"},
            {"February", "二月"},
            {"March", "三月"},
            {"April", "四月"},
            {"May", "五月"},
            {"June", "六月"},
            {"July", "七月"},
            {"August", "八月"},
            {"September", "九月"},
            {"October", "十月"},
            {"November", "十一月"},
            {"December", "十二月"}
        };
    }

	private void OnEnable()
	{
		// The button is hidden while no video ad is loaded. SetStartBtnWithDay recomputes this
		// once a day is picked.
		startBtn.SetActive(SDKManager.IsAdReady("add_energy_mfzs"));
	}

	public void OnEnterScene(object param)
	{
		if (!BMSoundHelper.IsPlaying("bgm_main"))
		{
			BMSoundHelper.PlayBGM("bgm_main", 0);
		}

		// isDailyAd is cleared on every entry, and only OnClickPlay sets it again.
		Director.isDailyAd = false;

		isFromLevelScene = false;
		prevScene = PrevScene.NORMAL;

		PrepareCalendar();

		// By default the pager opens on the current daily month and today's zero-based cell, so
		// the 1st is index 0.
		int currentPage = CommonFunc.GetCurrentDailyMonth();
		int today = CommonFunc.Today.Day - 1;

		// data[0] is a PrevScene. LEVEL carries the pack and last level in [1] and [2], and PLAY
		// carries the page and zero-based day index to reopen. A null or non-array parameter keeps
		// the defaults.
		if (param != null && param is object[])
		{
			object[] data = (object[])param;

			prevScene = (PrevScene)data[0];

			switch(prevScene)
			{
				case PrevScene.LEVEL:
				{
					levelScenePack = (int)data[1];
					levelSceneLastLevel = (int)data[2];

					break;
				}

				case PrevScene.PLAY:
				{
					currentPage = (int)data[1];
					today = (int)data[2];

					break;
				}
			}
		}

		SetupPager(currentPage, today);
	}

	public Transform uiTr;
	private CoinUIControl coinUi;

	private void PrepareCalendar()
	{
		// The cells are built only on the first entry, so the click handler is subscribed once per
		// cell.
		if (dayItems.Count == 0)
		{
			for (int i = 0; i < 31; ++i)
			{
				DayItem item = BMPool.GetItem("DayItem", calendarRoot.transform).GetComponent<DayItem>();
				// Routes the cell's button to DayItem.OnClickDay, which raises onClickDay back
				// into this handler.
				GameObjectExt.AddButton(item.gameObject, "OnClickDay");
				item.onClickDay += OnClickDay;
				item.gameObject.SetActive(false);
				dayItems.Add(item);
			}
		}
	}

	/// <summary>
	/// Goes through the same path as a tap, so the label, effect and paint piece all follow.
	/// Because that path toggles, the cell must not already be selected.
	/// </summary>
	private void SelectDay(int index)
	{
		DayItem day = dayItems[index];
		OnClickDay(day);
	}
#endregion

#region Exit

	/// <summary>
	/// Drops the selection and its paint piece so a later visit starts with no selected cell.
	/// </summary>
	public void OnLeaveScene()
	{
		if (currentSelected != null && currentSelected.IsSelected)
		{
			currentSelected.Unselect();

			if (currentPaint != null)
			{
				currentPaint.UnselectPiece(this.currentSelected.Index);
				currentPaint = null;
			}

			currentSelected = null;
		}

		if (coinUi != null)
		{
			Destroy(coinUi.gameObject);
		}
	}

#endregion

#region Event

	private void OnEscape()
	{
		Back();
	}
	private Dictionary<string, string> monthNameNative;

	public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
	{
		if (pageIndex < 0 || pageIndex >= pager.PageCount)
		{
			return;
		}

		// The old piece is unselected on the previous paint before currentPaint is replaced, or it
		// would stay lit there.
		if (currentSelected != null && currentSelected.IsSelected)
		{
			currentSelected.Unselect();

			if (currentPaint != null)
			{
				currentPaint.UnselectPiece(currentSelected.Index);
				currentPaint = null;
			}

			currentSelected = null;
		}

		currentPaint = pager.customPages[pageIndex].GetComponent<DailyPaint>();
		currentPaint.SetData(pageIndex);
		
		UpdateCalendar(pageIndex);

		SetPageButton(pageIndex);

		// No day is selected after a page change, so the start button stays blocked and its effect
		// stopped until a day is tapped.
		startBtnBlocker.SetActive(true);
		SwitchStartBtnEffect(false);
	}

	public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
	{

	}

	public void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable)
	{
		enable = true;
	}

#endregion

#region Pager

	private void SetupPager(int currentPage, int today)
	{
		// The first call creates one DailyPaint per daily pack and spaces them PageGap apart on X,
		// so page 2 sits at 2 * PageGap. Later calls only refresh each page's data.
		if (pager.customPages.Length == 0)
		{
			var length = DataContainer<Data.Root>.Data.dailyPacks.Length;
			pager.PageCount = length;

			GameObject[] newPage = new GameObject[length];
			
			for (int i = 0; i < newPage.Length; ++i)
			{
				DailyPaint paint = BMPool.GetItem("DailyPaint", paints.transform).GetComponent<DailyPaint>();
				paint.SetData(i);
				paint.transform.localPosition = new Vector3((i) * pager.PageGap, 0, -0.1f);
				newPage[i] = paint.gameObject;
			}

			pager.customPages = newPage;
		}
		else
		{
			for (int i = 0; i < pager.customPages.Length; ++i)
			{
				pager.customPages[i].GetComponent<DailyPaint>().SetData(i);
			}
		}

		// currentPaint must be set before SelectDay, because OnClickDay asserts it and lights the
		// piece on it.
		currentPaint = pager.customPages[currentPage].GetComponent<DailyPaint>();

		pager.ChangePage(currentPage, false, 0.5f);
		// Must run before SelectDay. It fills the cells for this month and clears any old
		// selection, so the tap toggles the cell on rather than off.
		UpdateCalendar(currentPage);

		SelectDay(today);
		SetPageButton(currentPage);
	}

	private void UpdateCalendar(int pageIndex)
	{
		Debugger.Assert((dayItems.Count == 31), "DailySceneHandler.UpdateCalendar - dayItems not prepared.");

		DateTime current = CommonFunc.GetDailyMonth(pageIndex);

		int year = current.Year;
		int month = current.Month;
		int daysOfMonth = calendar.GetDaysInMonth(year, month);
		// DayOfWeek numbers Sunday as 0, so the first column is Sunday and the 1st is shifted by
		// this many columns.
		int dayOfFirst = (int)calendar.GetDayOfWeek(current);

        // The month is named in English, a key of monthNameNative, whatever the device's language.
        monthName.text = monthNameNative[CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month)];
		yearTxt.text = string.Format("{0}", year);

		if (currentSelected != null)
		{
			currentSelected.Unselect();
			currentSelected = null;
		}

		for (int i = 0; i < dayItems.Count; ++i)
		{
			DayItem day = dayItems[i];

			if (i < daysOfMonth)
			{
				dayItems[i].gameObject.SetActive(true);

                float dailyStartX = DAY_ITEM_START_X - 0.5f;
				// Cell i sits at grid slot i + dayOfFirst. For example, if the 1st is a Wednesday
				// (3), day 5 (i = 4) lands in slot 7, which is column 0 of row 1, giving posX =
				// -4.7 and posY = 2.9 - 0.85 = 2.05.
				float posX = dailyStartX + ((i + dayOfFirst) % 7) * 1.6f;
				float posY = DAY_ITEM_START_Y - ((i + dayOfFirst) / 7) * DAY_ITEM_GAP_Y;

				day.transform.localPosition = new Vector3(posX, posY, -0.1f);
				day.SetData(new DateTime(year, month, i + 1));
			}
			else
			{
				// Cells past the month's length are hidden and parked at the origin.
				dayItems[i].gameObject.SetActive(false);
				day.transform.localPosition = new Vector3(0, 0, -0.1f);
			}
		}
	}

	private void OnClickBack()
	{
		BMSoundHelper.Play("button_common", false, 1);
		Back();
	}

	/// <summary>
	/// LEVEL returns with the saved pack and level, PLAY goes to PackageScene instead of back, and
	/// anything else pops with no data.
	/// </summary>
	private void Back()
	{
		Debugger.Assert(true, "DailySceneHandler.Back - prevScene is null");

		switch(prevScene)
		{
			case PrevScene.LEVEL:
			{
				Scene.Back(new object[] { levelScenePack, levelSceneLastLevel });
				break;
			}

			case PrevScene.PLAY:
			{
				Scene.ChangeTo("PackageScene", null);
				break;
			}

			default:
			{
				Scene.Back(null);
				break;
			}
		}
	}

	private void SetPageButton(int pageIndex)
	{
		// Arrows are hidden on the first and last pages, so a single page hides both.
		rightBtn.SetActive(!(pageIndex == pager.PageCount - 1));
		leftBtn.SetActive(!(pageIndex == 0));
	}
#endregion

#region Button

	private void OnClickPackTest()
	{
	}

	private void OnClickRight(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_common", false, 1);
		pager.GoToNextPage();
	}

	private void OnClickLeft(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_common", false, 1);
		pager.GoToPrevPage();
	}

	private void OnClickHelp()
	{
		BMSoundHelper.Play("button_common", false, 1);
		Scene.ShowPopup("DailyHelpPopup");
	}
#endregion

#region Sample

	private DailyPaint currentPaint;
	private DayItem currentSelected;

	/// <summary>
	/// Tapping the selected cell deselects it and blocks the start button. Tapping another cell
	/// moves the selection, unlighting the previous piece first. Either way the button label and
	/// icon are set for the tapped day.
	/// </summary>
	private void OnClickDay(DayItem day)
	{
		Debugger.Assert(currentPaint != null, "DailySceneHandler.OnClickDay - currentPaint is null");
		Debugger.Assert(day != null, "DailySceneHandler.OnClickDay - day is null");

		BMSoundHelper.Play("button_common", false, 1);

		SetStartBtnWithDay(day);

		if (day.IsSelected)
		{
			startBtnBlocker.SetActive(true);
			SwitchStartBtnEffect(false);

			currentSelected = null;
			day.Unselect();
			currentPaint.UnselectPiece(day.Index);
		}
		else
		{
			startBtnBlocker.SetActive(false);
			SwitchStartBtnEffect(true);

			if (currentSelected != null && currentSelected != day)
			{
				currentSelected.Unselect();
				currentPaint.UnselectPiece(currentSelected.Index);
			}

			currentSelected = day;
			currentSelected.Select();
			currentPaint.SelectPiece(currentSelected.Index);
		}
	}

	private void OnDownStartButton(tk2dUIItem item)
	{
		SwitchStartBtnEffect(false);
	}

	private void OnUpStartButton(tk2dUIItem item)
	{
		SwitchStartBtnEffect(true);
	}

	private void OnClickPlay()
	{
		if (currentSelected == null)
		{
			return;
		}

		BMSoundHelper.Play("button_common", false, 1);

		// A day counts as cleared once played through at least once, and playing means today's
		// cell. isDailyAd ends up true only for uncleared days other than today.
		bool cleared = currentSelected.Level.record.clearCount > 0;
		bool playing = currentSelected.State == DayItem.DayState.TODAY;

		Director.isDailyAd = !cleared && !playing;

		// Over a saved game NewBoardPopup asks first (its video button serves the days that need
		// one); Yes drops the saved game and starts the day, No keeps it.
		if (DataContainer<Data.Root>.Data.gameData.record.savedLevel != null)
		{
			// The callback gets a boxed bool and reads currentSelected when it runs, not at the
			// time of the click.
			Scene.ShowPopup("NewBoardPopup", true, (yes) =>
			{
				if ((bool)yes)
				{
					DataContainer<Data.Root>.Data.gameData.DeleteSavedGame();
					TJGameInfo(currentSelected.PackIndex + 1, currentSelected.Index + 1);
					Scene.ChangeTo("PlayScene", new object[] { currentSelected.PackIndex, currentSelected.Index, true });
				}
			});
			return;
		}

		// Uncleared days other than today need a finished rewarded video. Without a loaded ad they
		// start directly, though SetStartBtnWithDay hides the button in that case.
		if (!playing && !cleared && SDKManager.IsAdReady("add_energy_mfzs"))
		{
			// Only a successful video starts the level. Otherwise the scene stays as it is.
			SDKManager.ShowVideo("add_energy_mfzs", (success) => 
			{ 
				if (success)
				{
					TJGameInfo(currentSelected.PackIndex + 1, currentSelected.Index + 1);
					Scene.ChangeTo("PlayScene", new object[] { currentSelected.PackIndex, currentSelected.Index, true });

				}
			});
		}
		else
		{
			TJGameInfo(currentSelected.PackIndex + 1, currentSelected.Index + 1);
			// The PlayScene parameter is the pack index, the zero-based day index and true.
			Scene.ChangeTo("PlayScene", new object[] { currentSelected.PackIndex, currentSelected.Index, true });
		}
	}

		/// <summary>
		/// Reports a level start as a custom event under a fixed start name, with key
		/// "DailyLevel_&lt;pack&gt;_&lt;day&gt;" and value "win". Callers pass one-based numbers,
		/// so pack 0 with day index 4 gives "DailyLevel_1_5".
		/// </summary>
		private void TJGameInfo(int packIndex,int index)
		{
			string tjEventName= "DailyLevel_" +packIndex+"_" +index;
			//开始的节点
			string tjEventLineStart= "DailyLevel_Start";

			Dictionary<string, string> tjBaseDataDic;
			tjBaseDataDic = new Dictionary<string, string>();
			tjBaseDataDic.Add(tjEventName, "win");
			//开始
			Obdatec.TjManager.Instance.TJCustomEvent(tjEventLineStart, tjBaseDataDic);
			Debug.Log("统计日常关卡数据:" + tjEventLineStart);
		}

    private void SetStartBtnDefault()
    {
        startIcon.SetActive(false);
        startText.transform.localPosition = new Vector3(0.11f, -0.06f, -0.5f);
        startText.text = "Play!";
    }

    private void SetStartBtnWithDay(DayItem day)
    {
        Debugger.Assert(day != null, "DailySceneHandler.SetStartBtnWithDay - day item is null");
        Debugger.Assert(day.Level != null, "DailySceneHandler.SetStartBtnWithDay - day item's level is null");

        bool today = day.State == DayItem.DayState.TODAY;
        bool cleared = day.Level.record.clearCount > 0;

        // The icon and shifted label mark days that need a video, meaning uncleared days other
        // than today. For those days the button shows only while an ad is loaded.
        startIcon.SetActive(!today && !cleared);
        startBtn.SetActive(today || cleared || SDKManager.IsAdReady("add_energy_mfzs"));

        startText.transform.localPosition = !today && !cleared ? new Vector3(0.27f, -0.06f, -0.5f) : new Vector3(-0.11f, -0.06f, -0.5f);
        // Any cleared day reads Replay, today included.
        startText.text = cleared ? "Replay!" : "Play!";
    }

    private void SwitchStartBtnEffect(bool isActive)
    {
        if (isActive)
        {
            startBtnEffect.Play();
        }
        else
        {
            // Clear removes particles already emitted, so the effect vanishes at once instead of
            // fading out after Stop.
            startBtnEffect.Clear();
            startBtnEffect.Stop();
        }
    }

    private void OnClickCheat()
    {
        if (Profile.IsEnableCheat)
        {
            ClearCurrentPackage();
        }
    }

    /// <summary>
    /// Adds one to clearCount on every level of the pack on the current page and saves each one.
    /// The cells show the change on their next SetData.
    /// </summary>
    private void ClearCurrentPackage()
    {
        int packageIndex = pager.PageIndex;

        for (int i = 0; i < DataContainer<Data.Root>.Data.dailyPacks[packageIndex].levels.Length; ++i) // 일단 전부 클리어하자.
        {
            DataContainer<Data.Root>.Data.dailyPacks[packageIndex].levels[i].record.clearCount++;
            DataContainer<Data.Root>.Data.dailyPacks[packageIndex].levels[i].SaveContext();
        }
    }

	
#endregion
}

#endregion

#region DayItem

/// <summary>
/// One calendar cell holds a date, its pack and zero-based level index, its past, today or future
/// state and its level, and draws its number, clear mark and background from them.
/// </summary>
public class DayItem : BMRecycler
{
	public enum DayState
	{
		PAST,
		TODAY,
		FUTURE,
	}

	[SerializeField]
	private tk2dBaseSprite bg;

	[SerializeField]
	private tk2dTextMesh dayText;

	[SerializeField]
	private tk2dBaseSprite clearMark;

	private DayState state;

	private bool isSelected;

	private DateTime day = new DateTime(1990, 1, 1);

    private Color TODAY_COLOR = new Color32(255, 248, 118, 255);

    private Color TEXT_NORMAL_COLOR = new Color32(146, 231, 184, 255);

    private Color TEXT_SELECT_COLOR = new Color32(230, 254, 241, 255);

    /// <summary>
    /// Same as the normal text color but at alpha 102 of 255, about 40 percent.
    /// </summary>
    private Color TEXT_DISABLED_COLOR = new Color32(146, 231, 184, 102);

    private Color BG_PAST_COLOR = new Color32(0, 0, 0, 92);

    private Color BG_SELECT_COLOR = new Color32(69, 155, 128, 255);

    private int packIndex;

    private int index;

    private Data.DailyPack pack;

    private Data.Level level;

	public System.Action<DayItem> onClickDay;

	public DayState State
	{
		get { return state; }
	}

	public bool IsSelected
	{
		get { return isSelected; }
	}

	private DateTime Day
	{
		get { return day; }
	}

	public int PackIndex { get { return packIndex; } }
	public int Index { get { return index; } }

	public Data.Level Level { get { return level; } }

	/// <summary>
	/// The date picks the pack through CommonFunc.GetDailyIndexByDate and the level by day minus
	/// one, so day 1 maps to levels[0]. Future days and days beyond the pack's level count are
	/// drawn disabled.
	/// </summary>
	public void SetData(DateTime _day)
	{
		Debugger.Assert((_day.Month >= 0), "DayItem.Init - month < 0");
		Debugger.Assert((_day.Month <= 12), "DayItem.Init - month > 12");
		Debugger.Assert((_day.Day >= 0), "DayItem.Init - day < 0");
		Debugger.Assert((_day.Day <= 31), "DayItem.Init - day > 31");

		day = _day;
        packIndex = CommonFunc.GetDailyIndexByDate(_day);
		index = day.Day - 1;
		state = GetDayState(day);

        pack = DataContainer<Data.Root>.Data.dailyPacks[packIndex];
		Debugger.Assert(pack != null, "DayItem.SetClearState - pack is null");

        if (index >= pack.levels.Length || this.state == DayState.FUTURE)
        {
            this.SetDisable(_day.Day);
        }
        else
        {
			level = pack.levels[index];
            this.SetClearState(level, this.state);   
        }
	}

    private void SetDisable(int day)
    {
        SetBG();

        // With the collider off, the cell receives no taps.
        GetComponent<BoxCollider>().enabled = false;
		clearMark.gameObject.SetActive(false);
		dayText.gameObject.SetActive(true);
        dayText.color = TEXT_DISABLED_COLOR;
		dayText.text = this.Day.Day.ToString();

    }

	private void SetClearState(Data.Level level, DayState state)
	{
		Debugger.Assert(level != null, "DayItem.SetClearState - level is null");

        GetComponent<BoxCollider>().enabled = true;
        int clearCount = level.record.clearCount;

		SetBG();

		if (clearCount == 0)
		{
			clearMark.gameObject.SetActive(false);
			dayText.gameObject.SetActive(true);
            // An uncleared day shows its number, in the today color when it is today.
            dayText.color = this.state == DayState.TODAY ? TODAY_COLOR : TEXT_NORMAL_COLOR;
			dayText.text = this.Day.Day.ToString();
		}
		else
		{
			clearMark.gameObject.SetActive(true);
			dayText.gameObject.SetActive(false);

			// A cleared day replaces the number with a mark whose sprite depends on
			// pack.IsClearOnDay for this index.
			if (pack.IsClearOnDay(index))
			{
				clearMark.SetSprite("jin");
			}
			else
			{
				clearMark.SetSprite("yin");
			}
		}
	}

	/// <summary>
	/// Paints the background in the select color over whatever SetBG chose, including future cells
	/// whose background is otherwise hidden.
	/// </summary>
	public void Select()
	{
		isSelected = true;

        dayText.color = TEXT_SELECT_COLOR;

        bg.gameObject.SetActive(true);
        bg.color = BG_SELECT_COLOR;
    }

	public void Unselect()
	{
		isSelected = false;

        // Restores the state background and the text color, today's or normal.
        SetBG();

        dayText.color = this.state == DayState.TODAY ? TODAY_COLOR : TEXT_NORMAL_COLOR;
    }

    private void SetBG()
    {
        // Today and past cells share the dark overlay, and future cells have none.
        if (this.state == DayState.TODAY)
        {
            bg.gameObject.SetActive(true);
            bg.color = BG_PAST_COLOR;
        }
        else if (this.state == DayState.PAST)
        {
            bg.gameObject.SetActive(true);
            bg.color = BG_PAST_COLOR;
        }
        else
        { 
            bg.gameObject.SetActive(false);
        }
    }

	private void OnClickDay(tk2dUIItem item)
	{
		Debugger.Assert((Day.Month >= 0), "DayItem.OnClickDay - month < 0");
		Debugger.Assert((Day.Month <= 12), "DayItem.OnClickDay - month > 12");

        // Passes the tap on to subscribers, which is the handler's OnClickDay.
        if (index <= pack.levels.Length && onClickDay != null)
        {
            onClickDay(this);
        }
	}

	private DayState GetDayState(DateTime target)
	{
		// Compares full DateTime values, so TODAY requires an exact match with CommonFunc.Today,
		// time of day included.
		if (DateTime.Compare(target, CommonFunc.Today) < 0)
		{
			return DayState.PAST;
		}
		else if (DateTime.Compare(target, CommonFunc.Today) > 0)
		{
			return DayState.FUTURE;
		}
		else
		{
			return DayState.TODAY;
		}
	}
}

#endregion
