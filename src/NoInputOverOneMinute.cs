/// <summary>
/// Quest in group 0 at index 6 that rewards 10 coins once an idle event fires during a game.
/// BeginTracking subscribes to UIController.onNoInputOverOneMinute and EndTracking removes that
/// handler. The achieved flag is kept in the saved game record, and the description stays hidden as
/// "???" until that flag is set.
/// </summary>
public class NoInputOverOneMinute : MahjongQuest
{
    public override int GroupIndex
    {
        get { return 0; }
    }

    public override int Index
    {
        get { return 6; }
    }

    public override string Title
    {
        get { return "你好？有人吗？"; }
    }

    public override string Description
    {
        get
        {
            if (IsAchieved == false)
            {
                return "???";
            }

            return "在同一局内不进行操作超过1分钟";
        }
    }

    public override string RewardItemName
    {
        get { return "coin"; }
    }

    public override int RewardCount
    {
        get { return 10; }
    }

    public override string ID
    {
        get { return "NoInputOverOneMinute"; }
    }

    protected override bool IsAchieved
    {
        get { return DataContainer<Data.Root>.Data.gameData.record.isNoInputAchieved; }
    }

    public override void BeginTracking()
    {
        UIController.onNoInputOverOneMinute += OnClearedTarget;
    }

    public override void EndTracking()
    {
        UIController.onNoInputOverOneMinute -= OnClearedTarget;
    }

    public override string GetProgress()
    {
        // Gives "0/1" before the quest is achieved and "1/1" after.
        int achievedCount = IsAchieved ? 1 : 0;
        int totalCount = 1;
        return string.Format("{0}/{1}", achievedCount, totalCount);
    }

    void OnAchieved()
    {
        State = PriveLio.Quest.STATE.ACHIEVED;
    }

    void OnClearedTarget()
    {
        // The guard makes repeated events do nothing once the flag is set, so the state is set and
        // the record saved only once.
        if (IsAchieved == false)
        {
            State = PriveLio.Quest.STATE.ACHIEVED;
            DataContainer<Data.Root>.Data.gameData.record.isNoInputAchieved = true;
            // The game data is saved right after the flag is set, so the achievement outlasts the
            // session.
            DataContainer<Data.Root>.Data.gameData.SaveContext();
        }
    }
}
