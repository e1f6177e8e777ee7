/*
 * Reports whether the level at pack 0, index 19 has been cleared, as a one-step quest. IsAchieved
 * treats a positive saved clear count as done. While tracked, OnClearedLevel sets State to
 * ACHIEVED when that level is reported cleared with a stored count of 1.
 */
using PriveLio.Diagnostics;
using System;
using PriveLio.Quest;

public class ClearWater20Level : MahjongQuest
{
    private const int PACKAGE = 0;
    /// <summary>
    /// Zero-based: 19 is level 20 in Description.
    /// </summary>
    private const int LV_INDEX = 19;

    public override int GroupIndex { get { return 1; } }
    public override int Index { get { return 1; } }

    public override string Title { get { return "柔而不弱"; } }

    public override string Description { get { return "完成'水'的第20关。"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }

    public override string ID { get { return "ClearWater20"; } }

    protected override bool IsAchieved
    {
        get
        {
            Debugger.Assert(PACKAGE >= 0);
            // Pack 0 requires at least one entry in packages.
            Debugger.Assert(Data.Root.Data.packages.Length > PACKAGE);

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
        // A count of exactly 1 and a matching pack and level are all required; a count of 3 leaves
        // State as it was.
        if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX)
        {
            State = STATE.ACHIEVED;
        }
    }
}
