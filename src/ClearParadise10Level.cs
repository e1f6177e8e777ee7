/*
 * Defines a one-level quest tied to level index 9 of package 17, read from the saved data's level
 * records. IsAchieved and GetProgress poll the stored clearCount, while the handler registered by
 * BeginTracking reacts to a live clear of that level and sets State to ACHIEVED.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearParadise10Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 17;
	/// <summary>
	/// The index is zero-based, so 9 is the 10th level entry in package 17.
	/// </summary>
	private const int LV_INDEX = 9;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 18; } }
	public override int Index { get { return 0; } }
	public override string Title { get { return "要相信光！"; } }
	public override string Description { get { return "完成'光'的第10关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearParadise10"; } }
	protected override bool IsAchieved {
		get {
			// These asserts state what the final lookup needs: the data must be loaded and both
			// indices must lie inside their arrays.
			Debug.Assert(Data.Root.Data != null);
			Debug.Assert(PACKAGE < Data.Root.Data.packages.Length);
			Debug.Assert(Data.Root.Data.packages[PACKAGE].levels != null);
			Debug.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);
			return Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount > 0;
		}
	}
	#endregion

	#region Methods
	public override void BeginTracking()
	{
		// Each call adds one more delegate to the event, so each call must be paired with one
		// EndTracking call or the handler runs more than once.
		PlaySceneHandler.onClearedLevel += OnClearedLevel;
	}
	public override void EndTracking()
	{
		PlaySceneHandler.onClearedLevel -= OnClearedLevel;
	}
	public override string GetProgress()
	{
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
		// This condition matches a first clear of this exact pack and level only.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
