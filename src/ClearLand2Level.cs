/*
 * Makes a single-step quest out of clearing level index 1 of package 13, judged from the saved
 * level record. Between BeginTracking and EndTracking, OnClearedLevel receives
 * PlaySceneHandler.onClearedLevel events and sets State to achieved on the first clear. The two
 * calls must be balanced, because each extra BeginTracking adds another subscription. Progress is
 * always either 0 of 1 or 1 of 1.
 */
using System;
using UnityEngine;
using PriveLio.Diagnostics;

public class ClearLand2Level: MahjongQuest
{
	// 패키지
	private const int PACKAGE     = 13;

	// 레벨 인덱스
	private const int LV_INDEX    = 1;

    // 그룹 인덱스.
	public override int GroupIndex { get { return 14; } }

    // 하위 그룹.
	public override int Index { get { return 0; } }

	public override string Title { get { return "我想飞~\n与你同行！"; } }

	/// <summary>
	/// Level 2 in the text maps to LV_INDEX 1.
	/// </summary>
	public override string Description { get { return "完成'木'的第2关。"; } }

    // 보상 물품명.
    public override string RewardItemName { get { return "coin"; } }

    // 보상 물품 개수.
    public override int RewardCount { get { return 10; } }
	
	// ID.
    public override string ID { get { return "ClearLand2"; } }

    // 달성되었는지 체크.
    protected override bool IsAchieved 
    {
        get
        {
            PriveLio.Diagnostics.Debugger.Assert( DataContainer<Data.Root>.Data != null);
            PriveLio.Diagnostics.Debugger.Assert( PACKAGE < DataContainer<Data.Root>.Data.packages.Length);
            PriveLio.Diagnostics.Debugger.Assert( DataContainer<Data.Root>.Data.packages[PACKAGE].levels != null);
            // Both indices are zero-based, so pack 13 must hold at least 2 levels.
            PriveLio.Diagnostics.Debugger.Assert( LV_INDEX < DataContainer<Data.Root>.Data.packages[PACKAGE].levels.Length);
            
            // A positive clear count marks completion, however many times the level was replayed.
            return DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
        }
    }    

    // 달성률 체크 시작.
    public override void BeginTracking()
    {
        PlaySceneHandler.onClearedLevel   +=  OnClearedLevel;
    }

    // 달성률 체크 취소.
    public override void EndTracking()
    {
        PlaySceneHandler.onClearedLevel -=  OnClearedLevel;
    }

    // 진행률 가져오기.
    public override string GetProgress()
    {
        int currentValue = IsAchieved ? 1 : 0;
        int targetValue = 1;

        // Formats "0/1" or "1/1" from IsAchieved, with the target fixed at 1.
        return string.Format("{0}/{1}", currentValue, targetValue);
    }    

    // 달성완료.
    private void OnAchieved()
    {
        State = PriveLio.Quest.STATE.ACHIEVED;
    }
        
    private void OnClearedLevel (Level level)
    {
        // Reads package 13's record on every cleared-level event before checking the event's own
        // numbers. Only an exact count of 1 reaches the match below, so repeat clears do not set
        // State again.
        if (DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1) 
        {
            if (level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
            {
                State = PriveLio.Quest.STATE.ACHIEVED;
            }
        }
    }
}
