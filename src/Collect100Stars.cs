/*
 * A group-0 quest that is achieved once the player's total star count reaches 100, with a reward
 * of 10 coins. While tracking, it listens to ClearPopupHandler's total-star event. The first
 * report at or above the target sets the quest achieved and saves a record flag, which IsAchieved
 * reads back.
 */
using UnityEngine;
using PriveLio.Quest;

/// <summary>
/// Collect 100 Stars예요
/// </summary>
public class Collect100Stars : MahjongQuest
{
	/// <summary>
	///달성에 필요한 별 수입니다
	/// </summary>
	const int TARGET_COUNT = 100;

	public override int GroupIndex 
	{
		get { return 0; }
	}

	public override int Index 
	{
		// Star quests use Index in target order, from 8 for 100 stars up to 14 for 5000.
		get { return 8; }
	}

	public override string Title 
	{
		get { return "一闪一闪\n亮晶晶~"; }
	}

	public override string Description 
	{
		get { return "收集到100颗星星"; }
	}
	
	public override string RewardItemName
	{
		get 
		{
			return "coin";
		}
	}
	
	public override int RewardCount 
	{
		get 
		{
			return 10;
		}
	}

	public override string ID 
	{
		get { return "Collect100Stars"; }
	}

	/// <summary>
	//이미 목표를 달성했는지? 여부예요
	/// </summary>
	protected override bool IsAchieved 
	{
		get { return DataContainer<Data.Root>.Data.gameData.record.isCollect100Stars; }
	}

	public override bool IsNeedProgress 
	{
		get 
		{
			return true;
		}
	}
	
	public override float Progress 
	{
		get 
		{
			// This is not clamped, so 250 stars gives 2.5.
			return DataContainer<Data.Root>.Data.TotalStarCount / (float)TARGET_COUNT;
		}
	}
	
	public override void BeginTracking()
	{
		// Pair each BeginTracking with EndTracking, or the handler stays on the static event.
		ClearPopupHandler.onChangeTotalStarCount += OnClearedTarget;
	}
	
	public override void EndTracking()
	{
		ClearPopupHandler.onChangeTotalStarCount -= OnClearedTarget;
	}
	
	public override string GetProgress()
	{
		int starCount = DataContainer<Data.Root>.Data.TotalStarCount;

		// Unlike Progress, the text is capped, so 250 stars reads "100/100".
		int currentCount = starCount < TARGET_COUNT ? starCount : TARGET_COUNT;
		return string.Format("{0}/{1}", currentCount, TARGET_COUNT);
	}

	void OnAchieved()
	{		
		State = STATE.ACHIEVED;
	}

	/// <summary>
	/// 클리어했을 때, 수집한 총 별 수와 함께 콜
	/// </summary>
	/// <param name="currentTotalStar">Current 총 stars.</param>
	void OnClearedTarget(int currentTotalStar)
	{
		// Once the flag is saved, later reports are ignored.
		if(!DataContainer<Data.Root>.Data.gameData.record.isCollect100Stars)
		{
			if(currentTotalStar >= TARGET_COUNT)
			{
				State = STATE.ACHIEVED;
				DataContainer<Data.Root>.Data.gameData.record.isCollect100Stars = true;

				DataContainer<Data.Root>.Data.gameData.SaveContext();
			}
		}
	}
}
