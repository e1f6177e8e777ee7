/*
 * Defines a one-level quest that counts as achieved once level index 75 of package 19 in the saved
 * data has a positive clearCount. BeginTracking hooks the play scene's level-cleared event so that
 * a matching clear sets State to ACHIEVED, and EndTracking removes that hook.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearNature76Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 19;
	/// <summary>
	/// The index is zero-based, so 75 selects the 76th level entry of the package.
	/// </summary>
	private const int LV_INDEX = 75;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 20; } }
	public override int Index { get { return 4; } }
	public override string Title { get { return "极者！无敌！"; } }
	public override string Description { get { return "完成'极'的第76关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "ClearNature76"; } }
	protected override bool IsAchieved {
		get {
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
		// Total is fixed at 1, so this returns "1/1" once the level has been cleared and "0/1"
		// before that.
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
		// State changes only when the cleared level matches both constants and its clearCount is
		// exactly 1; later clears and other levels leave State untouched.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
