/*
 * Checks quests as the player meets them: a first clear, claiming its reward in the quest scene,
 * re-registering a quest, reaching a star total and a minute without input. It also checks that
 * there is one quest object for each concrete MahjongQuest class. QuestManager is static, so each
 * case starts a fresh run in the constructor and looks quests up by ID.
 */
using System.Linq;
using PriveLio;
using PriveLio.Quest;
using UnityEngine;
using Xunit;

public class QuestTests
{
    public QuestTests()
    {
        GameRun.Start();
    }

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    private static void Claim(string id)
    {
        GameObject.Find("QuestScene/list/" + id).GetComponent<tk2dUIItem>().SimulateClick();
    }

    [Fact]
    public void FirstClearAchievesTheLevelQuestAndClaimingPaysOnce()
    {
        // Level index 5 of pack 0 is the sixth water level, so ClearWater6 is the only quest to
        // leave NONE.
        GameRun.Win(GameRun.Play(0, 5).Game);
        Assert.Equal(new[] { "ClearWater6" }, QuestManager.Quests.Where(q => q.State != STATE.NONE).Select(q => q.ID));
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Host.Run(3);
        Scene.CurrentScene().SendMessage("OnClickQuest");
        Assert.Equal("1/1", Text("QuestScene/list/ClearWater6/progress"));
        Assert.Equal("ACHIEVED", Text("QuestScene/list/ClearWater6/state"));
        int coins = Wallet.GetItemCount("coin");

        // Claiming ClearWater20, which is not yet achieved, pays nothing. Claiming ClearWater6
        // twice pays its 10 coins only once.
        Claim("ClearWater20");
        Claim("ClearWater6");
        Claim("ClearWater6");

        Assert.Equal(coins + 10, Wallet.GetItemCount("coin"));
        Assert.Equal((coins + 10).ToString(), Text("QuestScene/coinText"));
        Assert.Equal("REWARDED", Text("QuestScene/list/ClearWater6/state"));
        Assert.Equal("NONE", Text("QuestScene/list/ClearWater20/state"));
        Scene.Escape();
        Assert.Equal("MainScene", Scene.CurrentScene().name);

        // A second clear after the reward, followed by a restart, leaves the quest REWARDED, so
        // its state is saved and not reset. The tutorial flag is still false after these wins.
        GameRun.Win(GameRun.Play(0, 5).Game);
        GameRun.Restart();
        Assert.Equal(STATE.REWARDED, QuestManager.GetQuestWithID("ClearWater6").State);
        Assert.False(Data.Root.Data.gameData.record.isTutorialClear);
    }

    [Fact]
    public void QuestUnregisteredAndRegisteredAgainIsTrackedAndPaysAgain()
    {
        Quest quest = QuestManager.GetQuestWithID("ClearWater6");
        QuestManager.Unregister(quest);
        QuestManager.Register(quest);

        GameRun.Win(GameRun.Play(0, 5).Game);
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Host.Run(3);
        Scene.CurrentScene().SendMessage("OnClickQuest");
        int coins = Wallet.GetItemCount("coin");
        Claim("ClearWater6");

        Assert.Equal(STATE.REWARDED, quest.State);
        Assert.Equal(coins + 10, Wallet.GetItemCount("coin"));
    }

    [Theory]
    [InlineData(97, STATE.ACHIEVED)]
    [InlineData(96, STATE.NONE)]
    public void StarTotalReachingTheTargetAchievesTheStarQuest(int starsBefore, STATE state)
    {
        for (int i = 0; i < starsBefore; i++)
        {
            // i / 3 gives three stars to each level of pack 3 in turn, so 97 stars fill levels 0
            // to 31 and put one star on level 32. Winning level 0 straight away adds three stars:
            // 97 reaches 100, but 96 only reaches 99.
            Data.Level data = Data.Root.Data.packages[3].levels[i / 3];
            data.record.earnedStar++;
            data.SaveContext();
        }

        GameRun.Win(GameRun.Play(0, 0).Game);

        Assert.Equal(state, QuestManager.GetQuestWithID("Collect100Stars").State);
        Assert.Equal(state == STATE.ACHIEVED, Data.Root.Data.gameData.record.isCollect100Stars);
        Assert.Equal(STATE.NONE, QuestManager.GetQuestWithID("Collect500Stars").State);
    }

    [Fact]
    public void MinuteOfPlayWithNoTapAchievesTheNoInputQuest()
    {
        GameRun.Play(0, 1);
        Quest quest = QuestManager.GetQuestWithID("NoInputOverOneMinute");
        // The 70 seconds spent paused do not count. After resuming, 59 seconds, then a hint tap
        // that restarts the count, then 59 more seconds still leave the quest unachieved.
        Scene.CurrentScene().SendMessage("PauseGame");
        Host.Run(70);
        Scene.CurrentScene().SendMessage("ResumeGame");
        Host.Run(59);
        PriveLio.Wallet.Gain("coin", 100);
        Scene.CurrentScene().SendMessage("OnClickHint");
        Host.Run(59);
        Assert.Equal(STATE.NONE, quest.State);
        // While unachieved, this quest shows its description as "???".
        Assert.Equal("???", quest.Description);

        // Two more seconds make 61 without a tap, which achieves the quest and sets the saved
        // flag.
        Host.Run(2);

        Assert.Equal(STATE.ACHIEVED, quest.State);
        Assert.True(Data.Root.Data.gameData.record.isNoInputAchieved);
        Assert.Equal("1/1", ((MahjongQuest)quest).GetProgress());
    }

    [Fact]
    public void EveryQuestClassIsHeldWithAnIdOfItsOwn()
    {
        // Counts the concrete subclasses by reflection. The manager must hold that many quests,
        // all with distinct IDs.
        int classes = typeof(MahjongQuest).Assembly.GetTypes().Count(t => t.IsSubclassOf(typeof(MahjongQuest)) && !t.IsAbstract);

        Assert.Equal(classes, QuestManager.Quests.Count);
        Assert.Equal(classes, QuestManager.Quests.Select(q => q.ID).Distinct().Count());
    }
}
