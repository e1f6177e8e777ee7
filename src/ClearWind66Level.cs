/*
 * Tracks a one-step quest that is met once level 66 of package 3 has a saved clear. IsAchieved
 * reads that level's stored clearCount, and GetProgress reports it as "0/1" or "1/1". Between
 * BeginTracking and EndTracking, OnClearedLevel listens on PlaySceneHandler's static
 * onClearedLevel event and sets the state to ACHIEVED. EndTracking must remove the handler, or the
 * static event keeps this object referenced and calling.
 */
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

public class ClearWind66Level : MahjongQuest
{
	private const int PACKAGE = 3;
	/// <summary>
	/// Level 66 counts from one, but the levels array is zero-based, so it lives at index 65.
	/// </summary>
	private const int LV_INDEX = 66 - 1;

	public override int GroupIndex { get { return 4; } }
	public override int Index { get { return 4; } }
	public override string Title { get { return "呼~呼！"; } }
	public override string Description { get { return "完成'风'的第66关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "ClearWind66"; } }

	protected override bool IsAchieved
	{
		get
		{
			Debugger.Assert(DataContainer<Data.Root>.Data.packages.Length > PACKAGE);
			Debugger.Assert(DataContainer<Data.Root>.Data.packages[PACKAGE].levels.Length > LV_INDEX);

			return DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
		}
	}

	public override void BeginTracking()
	{
		PlaySceneHandler.onClearedLevel += this.OnClearedLevel;
	}

	public override void EndTracking()
	{
		PlaySceneHandler.onClearedLevel -= this.OnClearedLevel;
	}

	public override string GetProgress()
	{
		int cur = IsAchieved ? 1 : 0;
		int max = 1;
		return string.Format("{0}/{1}", cur, max);
	}

	private void OnAchieved()
	{
		this.State = STATE.ACHIEVED;
	}

	private void OnClearedLevel(Level level)
	{
		// Requires the stored clearCount to be exactly 1 and the cleared level to match this pack
		// and index. Later clears with a higher count leave the state as it is.
		if (DataContainer<Data.Root>.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 &&
			level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			this.State = STATE.ACHIEVED;
		}
	}
}
