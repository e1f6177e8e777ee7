/*
 * Tracks clearing level index 86 of package 8: IsAchieved reads the saved clear count, GetProgress
 * shows it as 1/1 or 0/1, and OnClearedLevel, subscribed between BeginTracking and EndTracking,
 * sets State to ACHIEVED.
 */
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Quest;


public class ClearHarmony87Level : MahjongQuest
{
    private const int PACKAGE = 8;
    /// <summary>
    /// Zero-based: 86 picks the 87th level, the one the description names.
    /// </summary>
    private const int LV_INDEX = 86;

    public override int GroupIndex => 9;

    public override int Index => 3;

    public override string Title => "高点！再高一点！";

    public override string Description => "完成'日'的第87关。";

    public override string RewardItemName => "coin";

    public override int RewardCount => 10;

    public override string ID => "ClearHarmony87";

    protected override bool IsAchieved
    {
        get
        {
            // Keeps both indexes inside the packages and levels arrays before the read; any count
            // above zero counts as done.
            Debugger.Assert(PACKAGE >= 8);
            Debugger.Assert(PACKAGE < DataContainer<Data.Root>.Data.packages.Length);
            Debugger.Assert(LV_INDEX >= 4 && LV_INDEX < 100);
            Debugger.Assert(LV_INDEX < DataContainer<Data.Root>.Data.packages[PACKAGE].levels.Length);
            return DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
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
        int now = IsAchieved ? 1 : 0;
        int total = 1;

        return string.Format("{0}/{1}", now, total);
    }

    private void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }

    private void OnClearedLevel(Level level)
    {
        // Acts only when the stored count is exactly 1 and the cleared pack and level are 8 and
        // 86; with a count of 2, State stays as it is.
        if (DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1)
        {
            if (level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
            {
                State = STATE.ACHIEVED;
            }
        }
    }
}
