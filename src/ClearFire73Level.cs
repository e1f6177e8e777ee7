/*
 * Marks one quest as achieved once a fixed level is cleared, using that level's saved clear count
 * in the shared data root. IsAchieved and GetProgress read the stored record on demand.
 * OnClearedLevel sets the state live, but only while subscribed between BeginTracking and
 * EndTracking.
 */
using System;

using PriveLio.Diagnostics;
using PriveLio.Quest;

public class ClearFire73Level : MahjongQuest
{
    private const int PACKAGE = 7;
    /// <summary>
    /// Zero-based index, so the 73rd level named in Description is entry 72 of package 7's levels.
    /// </summary>
    private const int LV_INDEX = 72;

    public override int GroupIndex  { get { return 8; } }
    public override int Index       { get { return 4; } }
    public override string Title    { get { return "听~海哭的声音~"; } }
    public override string Description { get { return "完成'火'的第73关。"; } }
    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearFire73"; } }

    protected override bool IsAchieved
    {
        get
        {
            Debugger.Assert(PACKAGE >= 0);
            Debugger.Assert(PACKAGE < DataContainer<Data.Root>.Data.packages.Length);

            Debugger.Assert(LV_INDEX >= 0);
            Debugger.Assert(LV_INDEX < DataContainer<Data.Root>.Data.packages[ PACKAGE ].levels.Length);

            // Any clear count above zero counts, so a clear made before tracking began still reads
            // as achieved.
            return DataContainer<Data.Root>.Data.packages[ PACKAGE ].levels[ LV_INDEX ].record.clearCount > 0;
        }
    }
    public override void BeginTracking()
    {
        // Pair with EndTracking; each extra call adds another handler, so the check would run more
        // than once per clear.
        PlaySceneHandler.onClearedLevel += OnClearedLevel;
    }
    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -= OnClearedLevel;
    }

    public override string GetProgress()
    {
        // Progress is binary: "1/1" once cleared, "0/1" before.
        int n = IsAchieved ? 1 : 0;
        int d = 1;

        return string.Format( "{0}/{1}", n, d );
    }
    //--------------------------------------------------
    private void OnAchieved() { State = STATE.ACHIEVED; }
    //--------------------------------------------------
    private void OnClearedLevel( Level level )
    {
        // A count of exactly 1 means only the first clear of this level sets the state here; the
        // event's package and level must also both match (7 and 72).
        if( DataContainer<Data.Root>.Data.packages[ PACKAGE ].levels[ LV_INDEX ].record.clearCount == 1 &&
            level.PackNumber == PACKAGE &&
            level.LevelNumber == LV_INDEX )
        {
            State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }

}
