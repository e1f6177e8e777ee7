/*
 * A group-0 quest that is achieved once the player's total star count reaches 3000, with a reward
 * of 10 coins. Between BeginTracking and EndTracking it listens to ClearPopupHandler's total-star
 * event. The first report at or above the target sets the quest achieved and saves a record flag,
 * which IsAchieved reads back.
 */
using UnityEngine;
using PriveLio.Quest;

/// <summary>
/// Collect 3000 Stars예요
/// </summary>
public class Collect3000Stars : MahjongQuest
{
	/// <summary>
	///달성에 필요한 별 수입니다
	/// </summary>
	const int TARGET_COUNT = 3000;

	public override int GroupIndex 
	{
		get { return 0; }
	}

	public override int Index 
	{
		get { return 12; }
	}

	public override string Title 
	{
		get { return "我愿为你，\n点亮这片黑夜！"; }
	}

	public override string Description 
	{
		get { return "收集到3000颗星星"; }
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
		get { return "Collect3000Stars"; }
	}

	/// <summary>
	//이미 목표를 달성했는지? 여부예요
	/// </summary>
	protected override bool IsAchieved 
	{
		get { return DataContainer<Data.Root>.Data.gameData.record.isCollect3000Stars; }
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
			// This is not clamped, so 4500 stars gives 1.5.
			return DataContainer<Data.Root>.Data.TotalStarCount / (float)TARGET_COUNT;
		}
	}
	
	public override void BeginTracking()
	{
		// Every BeginTracking adds one handler to the static event, so each call must be matched
		// by EndTracking.
		ClearPopupHandler.onChangeTotalStarCount += OnClearedTarget;
	}
	
	public override void EndTracking()
	{
		ClearPopupHandler.onChangeTotalStarCount -= OnClearedTarget;
	}
	
	public override string GetProgress()
	{
		int starCount = DataContainer<Data.Root>.Data.TotalStarCount;
		// The raw total is shown, so 3600 stars reads "3600/3000".
		return string.Format("{0}/{1}", starCount, TARGET_COUNT);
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
		// The saved flag makes later reports do nothing, so the state change and save happen once.
		if(!DataContainer<Data.Root>.Data.gameData.record.isCollect3000Stars)
		{
			if(currentTotalStar >= TARGET_COUNT)
			{
				State = STATE.ACHIEVED;
				DataContainer<Data.Root>.Data.gameData.record.isCollect3000Stars = true;
				DataContainer<Data.Root>.Data.gameData.SaveContext();
			}
		}
	}
}
