/*
 * Completes a quest from the clear record of the level at pack 2, index 45. Two paths lead to
 * ACHIEVED. IsAchieved reads any past clear from saved data, and OnClearedLevel reacts to the
 * cleared-level event while tracking is active.
 */
using PriveLio.Diagnostics;
using System;
using PriveLio.Quest;

/// <summary>
/// Pays 10 coins after level 46 of pack 2 has been cleared.
/// </summary>
public class ClearThunder46Level : MahjongQuest
{
    private const int PACKAGE = 2;
    /// <summary>
    /// Index 45 is zero-based and is the 46th level in Description.
    /// </summary>
    private const int LV_INDEX = 45;

    public override int GroupIndex { get { return 3; } }
    public override int Index { get { return 2; } }

    public override string Title { get { return "或者是一道惊雷！"; } }

    public override string Description { get { return "完成'雷'的第46关。"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }

    public override string ID { get { return "ClearThunder46"; } }

    protected override bool IsAchieved
    {
        get
        {
            Debugger.Assert(PACKAGE >= 0);
            Debugger.Assert(PACKAGE < Data.Root.Data.packages.Length);

            Debugger.Assert(LV_INDEX >= 0);
            Debugger.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);

            return Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
        }
    }

    public override void BeginTracking()
    {
        // Pair each call with EndTracking so that handlers do not pile up on the event.
        PlaySceneHandler.onClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -= OnClearedLevel;
    }

    public override string GetProgress()
    {
        // Progress reads "1/1" or "0/1", based on IsAchieved.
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
        // Matches only pack 2, index 45 with a stored count of exactly 1.
        if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX)
        {
            State = STATE.ACHIEVED;
        }
    }
}
