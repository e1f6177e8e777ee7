/*
 * Defines a one-level quest for level index 31 of package 17 in the saved data. BeginTracking and
 * EndTracking subscribe and unsubscribe a handler on the play scene's level-cleared event, and
 * that handler sets State to ACHIEVED when the matching level is cleared for the first time.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearParadise32Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 17;
	/// <summary>
	/// The index is zero-based, so 31 is the 32nd level entry of package 17.
	/// </summary>
	private const int LV_INDEX = 31;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 18; } }
	public override int Index { get { return 2; } }
	public override string Title { get { return "兄弟，你在冒光耶。"; } }
	public override string Description { get { return "完成'光'的第32关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearParadise32"; } }
	protected override bool IsAchieved {
		get {
			Debug.Assert(Data.Root.Data != null);
			Debug.Assert(PACKAGE < Data.Root.Data.packages.Length);
			Debug.Assert(Data.Root.Data.packages[PACKAGE].levels != null);
			Debug.Assert(LV_INDEX < Data.Root.Data.packages[PACKAGE].levels.Length);
			// The quest counts as achieved once the record shows at least one clear of this level.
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
		// This removes the subscription added by BeginTracking and should be called once for each
		// BeginTracking call.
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
		// All three checks must hold: clearCount is exactly 1, and the event's pack and level
		// numbers equal the constants.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
