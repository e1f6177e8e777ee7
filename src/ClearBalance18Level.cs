/*
 * Defines a quest in group 10 at index 0 that pays 10 coin once level index 17 of package index 9
 * has been cleared. IsAchieved reads the saved clear record. Between BeginTracking and
 * EndTracking, OnClearedLevel listens to PlaySceneHandler's clear event and sets State to
 * ACHIEVED.
 */
using System;

using PriveLio;
using PriveLio.Diagnostics;
using Data;

public class ClearBalance18Level : MahjongQuest
{
    private const int PACKAGE = 9;
    /// <summary>
    /// Zero-based, so index 17 is the 18th level that the description names.
    /// </summary>
    private const int LV_INDEX = 17;

    public override int GroupIndex
    {
        get { return 10; }
    }

    public override int Index
    {
        get { return 0; }
    }

    public override string Title
    {
        get { return "明天开始减肥啦~"; }
    }

    public override string Description
    {
        get { return "完成'月'的第18关。"; }
    }

    public override string RewardItemName
    {
        get { return "coin"; }
    }

    public override int RewardCount
    {
        get { return 10; }
    }

    public override string ID
    {
        get { return "ClearBalance18"; }
    }

    protected override bool IsAchieved
    {
        get 
        {
            // The saved data must hold at least 10 packages, and this package at least 18 levels.
            Debugger.Assert(PACKAGE >= 0);
            Debugger.Assert(PACKAGE < Data.Root.Data.packages.Length);
            Debugger.Assert(LV_INDEX >= 0);
            Debugger.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);

            return Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
        }
    }

    /// <summary>
    /// The handler goes on a static event, so without a matching EndTracking it stays attached.
    /// </summary>
    public override void BeginTracking()
    {
        PlaySceneHandler.onClearedLevel += this.OnClearedLevel;
    }

    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -= this.OnClearedLevel;
    }

    public override string GetProgress()
    {
        // Gives "1/1" once the level has been cleared and "0/1" before.
        int n = this.IsAchieved ? 1 : 0;
        int d = 1;
        return string.Format("{0}/{1}", n, d);
    }

    private void OnAchieved()
    {
        this.State = PriveLio.Quest.STATE.ACHIEVED;
    }

    private void OnClearedLevel(Level level)
    {
        // Only a clear seen while the stored count is exactly 1 counts, so replays of a level
        // already cleared leave State alone.
        if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX)
        {
            this.State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }
}
