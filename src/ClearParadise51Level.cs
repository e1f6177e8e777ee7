/*
 * Defines a quest that is met by clearing level index 50 of package 17. The stored clearCount for
 * that level drives IsAchieved and the "n/1" progress text, and a subscribed handler on the
 * level-cleared event marks State as ACHIEVED after the first matching clear.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearParadise51Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 17;
	/// <summary>
	/// The index is zero-based, so 50 selects the 51st level entry.
	/// </summary>
	private const int LV_INDEX = 50;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 18; } }
	public override int Index { get { return 3; } }
	public override string Title { get { return "哇！金色传说！"; } }
	public override string Description { get { return "完成'光'的第51关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearParadise51"; } }
	protected override bool IsAchieved {
		get {
			// The asserts record the preconditions for the lookup below: loaded data and in-range
			// package and level indices.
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
		PlaySceneHandler.onClearedLevel += OnClearedLevel;
	}
	public override void EndTracking()
	{
		PlaySceneHandler.onClearedLevel -= OnClearedLevel;
	}
	public override string GetProgress()
	{
		// With one target level, this gives "1/1" after a clear and "0/1" otherwise.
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
		// This condition acts only on the first clear (clearCount equal to 1) of pack 17, level
		// 50.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
