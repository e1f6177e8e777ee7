/*
 * Quest that completes when level index 15, the 16th level, of package index 16 has been cleared,
 * rewarding 10 coins. Achievement is read from the saved clearCount, so a clear made before
 * tracking starts still counts. Between BeginTracking and EndTracking, OnClearedLevel marks the
 * quest achieved live on the first clear of that exact level.
 */
using PriveLio;
using PriveLio.Diagnostics;

using UnityEngine;

using PriveLio.Quest;

public class ClearRain16Level : MahjongQuest
{   
    private const int PACKAGE = 16;
    private const int LV_INDEX = 15;

    public override int GroupIndex
    {
        get
        {
            // PACKAGE는 0-base이므로, index는 PACKAGE + 1 이다.
            return PACKAGE + 1;
        }
    }
    
    public override int Index
    {
        get { return 0; }
    }
    
    public override string Title
    {
        get { return "雨中冒险"; }
    }
    
    public override string Description
    {
        get { return "完成'雨'的第16关。"; }
    }

    public override string RewardItemName
    {
        get { return "coin"; }
    }
    
    public override int RewardCount
    {
        get { return 10; }
    }
    
    public override string ID {
        get { return "ClearRain16"; }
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
    /// Pair each BeginTracking with one EndTracking; subscribing twice would run the handler twice
    /// per clear.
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
    /// Yields "0/1" or "1/1" from the saved clear state.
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
    /// clearCount == 1 limits the live transition to the first clear of this level; later clears
    /// leave State untouched.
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
