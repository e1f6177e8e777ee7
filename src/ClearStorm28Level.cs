/*
 * Reports whether the level at pack 14, index 27 has been cleared, as a one-step quest. IsAchieved
 * reads the saved clear count. Between BeginTracking and EndTracking, the OnClearedLevel handler
 * listens for cleared levels and sets State to ACHIEVED.
 */
using PriveLio.Diagnostics;
using System;
using PriveLio.Quest;

public class ClearStorm28Level : MahjongQuest
{
    private const int PACKAGE = 14;
    /// <summary>
    /// Zero-based, so index 27 is the 28th level that Description names.
    /// </summary>
    private const int LV_INDEX = 27;

    public override int GroupIndex { get { return 15; } }
    public override int Index { get { return 2; } }

    public override string Title { get { return "注意左边~"; } }

    public override string Description { get { return "完成'疾'的第28关。"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }

    public override string ID { get { return "ClearStorm28"; } }

    protected override bool IsAchieved
    {
        get
        {
            // These bounds checks run before either array is indexed.
            Debugger.Assert(PACKAGE >= 0);
            Debugger.Assert(PACKAGE < Data.Root.Data.packages.Length);

            Debugger.Assert(LV_INDEX >= 0);
            Debugger.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);

            return Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
        }
    }

    public override void BeginTracking()
    {
        PlaySceneHandler.onClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -= OnClearedLevel;
    }

    public override string GetProgress()
    {
        int current = IsAchieved ? 1 : 0;
        int total = 1;

        return String.Format("{0}/{1}", current, total);
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }

    private void OnClearedLevel(Level level)
    {
        // Passes only when the event is for pack 14, index 27 and that level's stored count is
        // exactly 1, so later clears leave State unchanged.
        if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX)
        {
            State = STATE.ACHIEVED;
        }
    }
}
