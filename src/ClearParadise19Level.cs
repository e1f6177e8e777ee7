/*
 * Defines a quest that is satisfied by clearing level index 18 of package 17. Completion is read
 * from that level's stored clearCount, and while tracking is active, a level-cleared event for the
 * same level with a clearCount of 1 sets State to ACHIEVED.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearParadise19Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 17;
	/// <summary>
	/// The index is zero-based, so 18 selects the 19th level entry.
	/// </summary>
	private const int LV_INDEX = 18;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 18; } }
	public override int Index { get { return 1; } }
	public override string Title { get { return "光彩夺目！"; } }
	public override string Description { get { return "完成'光'的第19关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearParadise19"; } }
	protected override bool IsAchieved {
		get {
			Debug.Assert(Data.Root.Data != null);
			Debug.Assert(PACKAGE < Data.Root.Data.packages.Length);
			Debug.Assert(Data.Root.Data.packages[PACKAGE].levels != null);
			Debug.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);
			// A clearCount of 1 or more counts as achieved, whether or not tracking was active
			// when the clear happened.
			return Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
		}
	}
	#endregion

	#region Methods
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
		// The result is "0/1" or "1/1", because the total is always 1.
		int count = IsAchieved ? 1 : 0;
		int total = 1;
		return string.Format("{0}/{1}", count, total);
	}
	#endregion

	#region EventHandler
	private void OnAchieved()
	{
		State = PriveLio.Quest.STATE.ACHIEVED;
	}
	private void OnClearedLevel(Level level)
	{
		// A clear of any other level, or any clear after the first, leaves State as it is.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
