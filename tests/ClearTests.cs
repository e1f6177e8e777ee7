/*
 * Tests what follows a won board: the record and reward, the video doubling, the package-complete
 * popup and the rate prompt on the tenth clear. Each test starts a fresh game in the constructor
 * and wins through GameRun, then reads popups by name and text meshes by path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClearTests
{
    public ClearTests()
    {
        GameRun.Start();
    }

    /// <summary>
    /// Reads the tk2dTextMesh text of the object found at that path.
    /// </summary>
    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    [Fact]
    public void WonBoardRecordsTheClearOpensTheNextLevelAndPaysOnce()
    {
        Mahjong game = GameRun.Play(0, 0).Game;
        // Running 2 seconds before the win makes the best time 2, shown as "00:02", with 3 stars
        // and a reward of 30.
        Host.Run(2);
        GameRun.Win(game);

        Assert.Equal("ClearPopup", Scene.CurrentPopup().name);
        Data.Level record = Data.Root.Data.packages[0].levels[0];
        Assert.Equal(1, record.record.clearCount);
        Assert.Equal(2, record.record.bestTime);
        Assert.Equal(3, record.record.earnedStar);
        Assert.True(Data.Root.Data.packages[0].levels[1].record.isOpened);
        Assert.Equal("+30", Text("ClearPopup/rewardText"));
        Assert.Equal("00:02", Text("ClearPopup/bestTimeText"));

        Scene.CurrentPopup().SendMessage("OnClickClose");
        // Close is sent twice, yet the wallet ends at 30, so the reward is paid once.
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Host.Run(3);

        Assert.Null(Scene.CurrentPopup());
        Assert.Equal(30, PriveLio.Wallet.GetItemCount("coin"));
        Assert.Equal("MainScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void VideoDoublesTheRewardOnceAndNextPlaysTheFollowingLevel()
    {
        GameRun.Win(GameRun.Play(0, 0).Game);
        Host.Run(3);

        Scene.CurrentPopup().SendMessage("OnClickWatchAds");
        Host.Run(2);
        Assert.Equal("+60", Text("ClearPopup/rewardText"));
        // After the video the reward shows 60 and the second button is gone, so the doubling
        // cannot repeat.
        Assert.False(GameObject.Find("ClearPopup/buttons[1]") != null);

        Scene.CurrentPopup().SendMessage("OnClickNext");
        Host.Run(3);

        Assert.Equal(60, PriveLio.Wallet.GetItemCount("coin"));
        Assert.Equal("1-2", Text("PlayScene/levelText"));
        Assert.Equal("60", Text("PlayScene/overlay/coinUI/txtCoin"));
    }

    [Fact]
    public void ClearThatCompletesThePackageMarksItAndTellsThePlayer()
    {
        // Every one of package 1's 90 levels except index 1 is marked cleared, so winning level 1
        // completes the package.
        GameRun.MarkCleared(1, Enumerable.Range(0, 90).Where(i => i != 1).ToArray());

        GameRun.Win(GameRun.Play(1, 1).Game);

        Assert.True(Data.Root.Data.packages[1].record.isCleared);
        Assert.Equal("PackageClearPopup", Scene.CurrentPopup().name);
    }

    [Theory]
    [InlineData(9, false, false, true)]
    [InlineData(8, false, false, false)]
    [InlineData(9, true, false, false)]
    [InlineData(9, false, true, false)]
    public void RatePromptOpensOnTheTenthClearUnlessRatedOrOnTheFirstRun(int clearedBefore, bool rated, bool firstRun, bool asked)
    {
        // With 9 earlier clears in package 2, this win is the tenth. With 8, it is not.
        GameRun.MarkCleared(2, Enumerable.Range(0, clearedBefore).ToArray());
        Data.Root.Data.gameData.record.isRated = rated;
        Data.Root.Data.gameData.SaveContext();
        if (!firstRun)
        {
            // Restarting leaves the first run, and the first run is where the prompt is held back.
            GameRun.Restart();
        }

        GameRun.Win(GameRun.Play(0, 0).Game);

        Assert.Equal(asked ? "HavingFunPopup" : "ClearPopup", Scene.CurrentPopup().name);
    }

    [Theory]
    [InlineData("OnClickPositive", "RatePopup")]
    [InlineData("OnClickNegative", "FeedbackPopup")]
    public void RatePromptAnswerLeadsToRatingOrFeedback(string answer, string next)
    {
        GameRun.MarkCleared(2, Enumerable.Range(0, 9).ToArray());
        GameRun.Restart();
        GameRun.Win(GameRun.Play(0, 0).Game);
        // Counters are read before the answer so only the change it makes is checked.
        int stores = PriveLio.Store.Biller.OpenStoreCount, mails = BMCommon.Share.SendFeedbackCount;

        Scene.CurrentPopup().SendMessage(answer);
        Assert.Equal(next, Scene.CurrentPopup().name);
        Scene.CurrentPopup().SendMessage("OnClickYes");

        bool rate = next == "RatePopup";
        Assert.Equal(stores + (rate ? 1 : 0), PriveLio.Store.Biller.OpenStoreCount);
        Assert.Equal(mails + (rate ? 0 : 1), BMCommon.Share.SendFeedbackCount);
        Assert.Equal(rate, Data.Root.Data.gameData.record.isRated);
    }
}
