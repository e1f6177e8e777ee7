/*
 * Marks the quest achieved once level index 60 of package 12 has a saved clear count above zero.
 * IsAchieved and GetProgress read that count on demand. OnClearedLevel watches the clear event
 * between BeginTracking and EndTracking, and those calls should be paired because each one adds or
 * removes one handler.
 */
using PriveLio.Quest;

public class ClearRiver61Level : MahjongQuest
{
    private const int PACKAGE = 12;
    /// <summary>
    /// The index is zero-based, so 60 is the level the description calls 61.
    /// </summary>
    private const int LV_INDEX = 60;

    public override int GroupIndex
    {
        get { return 13; }
    }
    public override int Index
    {
        get { return 2; }
    }
    public override string Title
    {
        get { return "有种似曾相识\n又特殊的感觉"; }
    }
    public override string Description
    {
        get { return "完成'林'的第61关。"; }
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
        get { return "ClearRiver61"; }
    }

    protected override bool IsAchieved
    {
        get
        {
            // These asserts check the package and level indices against the array lengths before
            // the read.
            PriveLio.Diagnostics.Debugger.Assert(PACKAGE >= 0);
            PriveLio.Diagnostics.Debugger.Assert(PACKAGE < DataContainer<Data.Root>.Data.packages.Length);
            PriveLio.Diagnostics.Debugger.Assert(LV_INDEX >= 0);
            PriveLio.Diagnostics.Debugger.Assert(LV_INDEX < DataContainer<Data.Root>.Data.packages[PACKAGE].levels.Length);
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
        int progress = IsAchieved ? 1 : 0;
        int total = 1;
        return string.Format("{0}/{1}", progress, total);
    }
    
    private void OnAchieved()
    {
        this.State = STATE.ACHIEVED;
    }

    private void OnClearedLevel(Level level)
    {
        // The cleared level must be this one and its stored count must be exactly 1, so only the
        // first clear sets the state; count 2 and above is ignored.
        if (DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
            level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
        {
            this.State = STATE.ACHIEVED;
        }
    }
}
