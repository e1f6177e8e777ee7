/*
 * Tracks tutorial completion as a one-step quest. IsAchieved reads the isTutorialClear flag from
 * saved game data. OnClearedLevel, attached in BeginTracking, sets State to ACHIEVED when pack 0,
 * level index 0 is reported cleared with a stored count of 1.
 */
using PriveLio.Diagnostics;
using System;
using PriveLio.Quest;

public class ClearTutorial : MahjongQuest
{
    private const int PACKAGE = 0;
    private const int LV_INDEX = 0;

    public override int GroupIndex { get { return 0; } }
    public override int Index { get { return 0; } }

    public override string Title { get { return "就这？也太容易了吧！"; } }

    public override string Description { get { return "完成新手引导"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }

    public override string ID { get { return "ClearTutorial"; } }

    protected override bool IsAchieved
    {
        get
        {
            // Unlike the event check below, this reads a flag rather than a level clear count.
            return Data.Root.Data.gameData.record.isTutorialClear;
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
        // Shows "1/1" once the flag is set and "0/1" otherwise.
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
        // Both PACKAGE and LV_INDEX are 0, so only the first level of the first pack matches.
        if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX)
        {
            State = STATE.ACHIEVED;
        }
    }
}
