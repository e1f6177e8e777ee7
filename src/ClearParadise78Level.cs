/*
 * Defines a one-level quest for level index 77 of package 17. Whether it is achieved comes from
 * that level's saved clearCount, and while it is tracked, a first clear of the same level reported
 * by the play scene's level-cleared event sets State to ACHIEVED.
 */
using PriveLio.Diagnostics;
using PriveLio.Quest;
using System;
using UnityEngine;

using Debug = PriveLio.Diagnostics.Debugger;

public class ClearParadise78Level : MahjongQuest
{
	#region Subclasses
	#endregion
	#region Constants
	private const int PACKAGE = 17;
	/// <summary>
	/// The index is zero-based, so 77 is the 78th level entry of package 17.
	/// </summary>
	private const int LV_INDEX = 77;
	#endregion
	#region Fields
	#endregion

	#region Properties
	public override int GroupIndex { get { return 18; } }
	public override int Index { get { return 4; } }
	/// <summary>
	/// The title contains an embedded line break, which splits it over two lines wherever it is
	/// shown.
	/// </summary>
	public override string Title { get { return "我\n抓住光了！"; } }
	public override string Description { get { return "完成'光'的第78关。"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
    public override string ID { get { return "ClearParadise78"; } }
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
		// For example, a clearCount of 3 gives "1/1", and a clearCount of 0 gives "0/1".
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
		// The handler reacts only when this exact level is cleared and its clearCount is exactly
		// 1.
		if (Data.Root.Data.packages[PACKAGE].levels[LV_INDEX].record.clearCount == 1 && level.PackNumber == PACKAGE && level.LevelNumber == LV_INDEX)
		{
			State = PriveLio.Quest.STATE.ACHIEVED;
		}
	}
	#endregion
}
