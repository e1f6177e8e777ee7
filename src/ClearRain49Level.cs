/*
 * Quest that completes once level index 48, the 49th level, of package index 16 is cleared, paying
 * 10 coins. It is third in group 17, after the 16th and 34th level quests of the same package.
 * Saved clearCount decides IsAchieved. While tracked, OnClearedLevel sets State to achieved on the
 * level's first clear.
 */
using PriveLio;
using PriveLio.Diagnostics;

using UnityEngine;

using PriveLio.Quest;

public class ClearRain49Level : MahjongQuest
{   
    private const int PACKAGE = 16;
    private const int LV_INDEX = 48;

    public override int GroupIndex
    {
        get { return 17; }
    }
    
    public override int Index
    {
        get { return 2; }
    }
    
    public override string Title
    {
        get { return "最好的那片云\n为你遮阴~"; }
    }
    
    public override string Description
    {
        get { return "完成'雨'的第49关。"; }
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
        get { return "ClearRain49"; }
    }

    protected override bool IsAchieved {
        get
        {
            Debugger.Assert(PACKAGE < DataContainer<Data.Root>.Data.packages.Length);
            Debugger.Assert(LV_INDEX < DataContainer<Data.Root>.Data.packages[PACKAGE].levels.Length);

            return DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
        }
    }

    /// <summary>
    /// Subscription lasts until EndTracking, so begin and end must be paired.
    /// </summary>
    public override void BeginTracking()
    {
        PlaySceneHandler.onClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -= OnClearedLevel;
    }

    /// <summary>
    /// Progress is "1/1" once the level has any clear, otherwise "0/1".
    /// </summary>
    public override string GetProgress()
    {
        int progress = IsAchieved ? 1 : 0; 
        int goal = 1;

        return string.Format("{0}/{1}", progress, goal);
    }

    private void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }

    /// <summary>
    /// Matches only pack 16, level index 48, and a clearCount of exactly 1; repeat clears do not
    /// change State.
    /// </summary>
    private void OnClearedLevel(Level level)
    {
        if (DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1
            && level.PackNumber == PACKAGE
            && level.LevelNumber == LV_INDEX)
        {
            State = STATE.ACHIEVED;
        }
    }
}
