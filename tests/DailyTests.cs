/*
 * Plays the daily challenge calendar on a date fixed through CommonFunc.FixedToday, and checks the
 * popups shown when a level or a daily board would replace a saved game. The constructor fixes the
 * date and resets the SDK manager, and Dispose clears both. xUnit constructs and disposes the
 * class for each case, so every case gets its own state and other classes go back to the real
 * date. Day turns a 1-based day number into DayItem's 0-based Index. Data packs and levels are
 * also indexed from 0, while scene labels count from 1.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily challenge on a fixed day, 11 September 2026 (daily pack 20), and the popups that ask
/// before a saved game is left.
/// </summary>
public class DailyTests : IDisposable
{
    public DailyTests()
    {
        GameRun.Start();
        SDKManager.Reset();
        CommonFunc.FixedToday = new DateTime(2026, 9, 11);
    }

    public void Dispose()
    {
        CommonFunc.FixedToday = null;
        SDKManager.Reset();
    }

    private static DailySceneHandler OpenCalendar()
    {
        Scene.CurrentScene().SendMessage("OnClickDaily");
        // Host.Frame lets the new scene start before its handler is fetched.
        Host.Frame();
        return Scene.CurrentScene().GetComponent<DailySceneHandler>();
    }

    private static DayItem Day(int day)
    {
        // Day 11 is the DayItem with Index 10. Single throws if the calendar holds none or more
        // than one such item.
        return GameObject.Find("DailyScene/calendarRoot").GetComponentsInChildren<DayItem>().Single(d => d.Index == day - 1);
    }

    private static void Tap(DayItem day)
    {
        day.GetComponent<tk2dUIItem>().SimulateClick();
    }

    private static bool Shown(string path)
    {
        // Looks up the path under the current scene's root and reads activeSelf, which is the
        // object's own flag and not whether a parent hides it.
        return Scene.CurrentScene().transform.Find(path).gameObject.activeSelf;
    }

    private static void LeaveASavedGame()
    {
        // One matched pair makes the board a game in progress. Changing to the main scene then
        // leaves it as the saved level that the continue and new-board popups react to.
        GameRun.MatchFreePair(GameRun.Play(0, 1).Game);
        Scene.ChangeTo("MainScene", null);
    }

    [Fact]
    public void TodaysBoardWonFromTheCalendarIsMarkedClearedOnItsDay()
    {
        DailySceneHandler daily = OpenCalendar();
        Assert.Equal("九月", GameObject.Find("DailyScene/monthName").GetComponent<tk2dTextMesh>().text);
        Assert.True(Day(11).IsSelected);

        daily.SendMessage("OnClickPlay");
        PlaySceneHandler play = Scene.CurrentScene().GetComponent<PlaySceneHandler>();
        // Daily pack index 20 shows as "21" and day 11 as "11", the same 1-based numbering that
        // the level lists use.
        Assert.Equal("21-11", GameObject.Find("PlayScene/levelText").GetComponent<tk2dTextMesh>().text);
        PriveLio.Wallet.Gain("coin", 100);
        // The hint is paid from the 100 coins given just above, which shows that using a hint does
        // not stop the win from counting.
        play.SendMessage("OnClickHint");
        GameRun.Win(play.Game);
        Assert.Equal(Mahjong.GameState.WIN, play.Game.State);

        // After the win, play goes straight back to the calendar with no result popup. The day
        // stays selected, with its clear mark and a replay label.
        Assert.Equal("DailyScene", Scene.CurrentScene().name);
        Assert.Null(Scene.CurrentPopup());
        Assert.True(Day(11).IsSelected);
        Assert.Equal("jin", Day(11).transform.Find("clearMark").GetComponent<tk2dBaseSprite>().spriteName);
        Assert.Equal("Replay!", GameObject.Find("DailyScene/startText").GetComponent<tk2dTextMesh>().text);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("PackageScene", Scene.CurrentScene().name);

        // Restart reloads the saved data, so the clear count and the day check read what was
        // stored. levels[10] and day index 10 are both day 11.
        GameRun.Restart();
        Assert.Equal(1, Data.Root.Data.dailyPacks[20].levels[10].record.clearCount);
        Assert.True(Data.Root.Data.dailyPacks[20].IsClearOnDay(10));
    }

    [Theory]
    [InlineData(1, DayItem.DayState.PAST, null, true)]
    [InlineData(3, DayItem.DayState.PAST, "jin", true)]
    [InlineData(5, DayItem.DayState.PAST, "yin", true)]
    [InlineData(11, DayItem.DayState.TODAY, null, true)]
    [InlineData(12, DayItem.DayState.FUTURE, null, false)]
    public void DaysShowTheirStateAndOnlyPastAndTodayTakeATouch(int day, DayItem.DayState state, string mark, bool touchable)
    {
        // Clear takes a 0-based day and the date it was cleared. Day 3, cleared on its own date,
        // expects the "jin" mark; day 5, cleared later on 10 September, expects "yin"; day 1 stays
        // unmarked.
        Data.Root.Data.dailyPacks[20].Clear(2, new DateTime(2026, 9, 3));
        Data.Root.Data.dailyPacks[20].Clear(4, new DateTime(2026, 9, 10));
        OpenCalendar();

        DayItem item = Day(day);
        Assert.Equal(state, item.State);
        // Only past days and today keep an enabled collider, and only future days hide their "bg"
        // child.
        Assert.Equal(touchable, item.GetComponent<BoxCollider>().enabled);
        Transform clearMark = item.transform.Find("clearMark");
        Assert.Equal(mark != null, clearMark.gameObject.activeSelf);
        if (mark != null)
        {
            Assert.Equal(mark, clearMark.GetComponent<tk2dBaseSprite>().spriteName);
        }
        Assert.Equal(state != DayItem.DayState.FUTURE, item.transform.Find("bg").gameObject.activeSelf);
    }

    [Fact]
    public void PastDayWithoutAVideoCannotStartATouchAgainUnselectsItAndBackClosesTheHelpThenLeaves()
    {
        // With no video ready, a past day can be selected but not started.
        SDKManager.SetReady(false);
        OpenCalendar();

        Tap(Day(2));
        Assert.True(Day(2).IsSelected);
        Assert.False(Day(11).IsSelected);
        Assert.True(Shown("startIcon"));
        Assert.False(Shown("startBtn"));

        // A second tap on the selected day unselects it and shows the blocker over the start
        // button.
        Tap(Day(2));
        Assert.False(Day(2).IsSelected);
        Assert.True(Shown("startBtnBlocker"));

        Scene.CurrentScene().SendMessage("OnClickHelp");
        Assert.Equal("DailyHelpPopup", Scene.CurrentPopup().name);
        // The first Escape only closes the help popup, and the second leaves the calendar for the
        // main scene.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Null(Scene.CurrentPopup());
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("MainScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void TodayCanStartOnceAVideoHasLoadedAfterAPastDayHidTheStartButton()
    {
        SDKManager.SetReady(false);
        OpenCalendar();
        Tap(Day(2));
        Assert.False(Shown("startBtn"));

        // The start button comes back once a video is ready and today, which needs no video, is
        // tapped.
        SDKManager.SetReady(true);
        Tap(Day(11));

        Assert.True(Shown("startBtn"));
    }

    [Fact]
    public void CalendarNamesTheMonthInAnyDeviceLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The month label must not depend on the current culture, so it is checked under a French
        // culture. The old culture is restored in finally even if the assert fails.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            OpenCalendar();
            Assert.Equal("九月", GameObject.Find("DailyScene/monthName").GetComponent<tk2dTextMesh>().text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LeftArrowShowsThePreviousMonthWhosePastDayPlaysAfterTheVideoAndBackReturnsToIt()
    {
        DailySceneHandler daily = OpenCalendar();
        // The left arrow goes to August, where day 31 lies in the past.
        daily.SendMessage("OnClickLeft");
        Assert.Equal("八月", GameObject.Find("DailyScene/monthName").GetComponent<tk2dTextMesh>().text);
        Assert.Equal(DayItem.DayState.PAST, Day(31).State);

        Tap(Day(31));
        // Starting a past day shows one video first. The scene is still the calendar until the
        // next frame runs.
        daily.SendMessage("OnClickPlay");
        Assert.Equal("DailyScene", Scene.CurrentScene().name);
        Host.Frame();

        Assert.Equal(new[] { "add_energy_mfzs" }, SDKManager.VideosShown);
        // The August pack shows as "20", one less than September's "21".
        Assert.Equal("20-31", GameObject.Find("PlayScene/levelText").GetComponent<tk2dTextMesh>().text);

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Day(31).IsSelected);
        // Leaving a daily board with Escape returns to the calendar with the played day still
        // selected, and stores no saved level.
        Assert.Null(Data.Root.Data.gameData.record.savedLevel);
    }

    [Fact]
    public void CalendarOpenedFromALevelListGoesBackToThatList()
    {
        Scene.CurrentScene().SendMessage("OnClickPlay");
        GameRun.Tap("PackageScene/list/earth");
        // A calendar opened from the earth level list must return to that list on Escape, so
        // tapping Level1 afterwards starts "2-1".
        Scene.CurrentScene().SendMessage("OnClickDaily");
        Assert.Equal("DailyScene", Scene.CurrentScene().name);

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        GameRun.Tap("LevelScene/list/Level1");
        Assert.Equal("2-1", GameObject.Find("PlayScene/levelText").GetComponent<tk2dTextMesh>().text);
    }

    [Theory]
    [InlineData("OnClickYes", "PlayScene", "1-2", true)]
    [InlineData("OnClickNo", "PlayScene", "1-1", false)]
    [InlineData("OnClickClose", "LevelScene", null, true)]
    public void PlayOverASavedGameAsksToContinue(string answer, string scene, string level, bool saveKept)
    {
        LeaveASavedGame();

        // Level 1 of water is pack 0, level 0, while the saved game from LeaveASavedGame is pack
        // 0, level 1 ("1-2"). Yes resumes the save, No discards it and starts "1-1", and Close
        // stays in the level list and keeps the save.
        GameRun.PlayFromTheLists("water", 1);
        Assert.Equal("BoardContinuePopup", Scene.CurrentPopup().name);
        Scene.CurrentPopup().SendMessage(answer);

        Assert.Equal(scene, Scene.CurrentScene().name);
        // The null-conditional gives null when no PlayScene exists, which is what the Close case
        // expects.
        Assert.Equal(level, GameObject.Find("PlayScene/levelText")?.GetComponent<tk2dTextMesh>().text);
        Assert.Equal(saveKept, Data.Root.Data.gameData.record.savedLevel != null);
    }

    [Theory]
    [InlineData("OnClickNo", "DailyScene", true)]
    [InlineData("OnClickYes", "PlayScene", false)]
    public void DailyPlayOverASavedGameAsksForANewBoard(string answer, string scene, bool saveKept)
    {
        LeaveASavedGame();
        // A daily board asks with a different popup. No stays on the calendar and keeps the save;
        // Yes starts the board and drops the save.
        OpenCalendar().SendMessage("OnClickPlay");

        Assert.Equal("NewBoardPopup", Scene.CurrentPopup().name);
        Scene.CurrentPopup().SendMessage(answer);

        Assert.Equal(scene, Scene.CurrentScene().name);
        Assert.Equal(saveKept, Data.Root.Data.gameData.record.savedLevel != null);
    }
}
