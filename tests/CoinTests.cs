/*
 * Exercises the coin economy from start to finish. Item prices come from the static use counts,
 * hints and resurgence are paid from the wallet, and store rows are bought by video or by an
 * unpaid or a paid purchase, or paid out by a notice popup. Each case starts a fresh run through
 * GameRun.Start in the constructor, so the wallet begins at zero and coin counts can be checked as
 * absolute values. The helpers find objects by scene path.
 */
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class CoinTests
{
    public CoinTests()
    {
        GameRun.Start();
    }

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    private static void OpenStore()
    {
        GameRun.Tap("MainScene/coinUI");
    }

    private static void TapRow(string name)
    {
        GameObject.Find("StorePopup/itemRoot/" + name).GetComponent<tk2dUIItem>().SimulateClick();
    }

    [Theory]
    [InlineData(0, 10, 20, 30)]
    [InlineData(3, 40, 60, 70)]
    [InlineData(9, 50, 80, 100)]
    public void PricesFollowTheTableRowOfTheUseCountAndStayAtTheLastRow(int uses, int hint, int shuffle, int stuck)
    {
        // The three counts are static fields that the price getters read, so the theory sets them
        // directly instead of using items. With 9 uses the expected prices 50, 80 and 100 are
        // those of the last row, which the test name says is kept past the end of the table.
        CoinUIControl.useHintCount = uses;
        CoinUIControl.useShuffleCount = uses;
        CoinUIControl.useStuckedCount = uses;

        Assert.Equal(new[] { hint, shuffle, stuck }, new[] { CoinUIControl.GetPriceHint, CoinUIControl.GetPriceShuffle, CoinUIControl.GetPriceStuck });
    }

    [Fact]
    public void HintPaysItsPriceAndWithoutEnoughCoinsOpensTheStoreInstead()
    {
        // 25 coins pay for one hint at the row-0 price of 10 and leave 15, which is short of the
        // next price, so the second click takes the path for too few coins.
        Wallet.Gain("coin", 25);
        PlaySceneHandler play = GameRun.Play(0, 1);

        play.SendMessage("OnClickHint");
        Assert.Equal(15, Wallet.GetItemCount("coin"));
        Assert.Equal("15", Text("PlayScene/overlay/coinUI/txtCoin"));
        Assert.Equal(1, play.Game.HintUsed);
        // A hint shows as an active "Hint" child on a tile's object. Exactly two tiles must show
        // it, both free and with the same face.
        Tile[] hinted = play.Game.Tiles.Where(t => GameRun.TileObject(t).transform.Find("Hint").gameObject.activeSelf).ToArray();
        Assert.Equal(2, hinted.Length);
        Assert.All(hinted, t => Assert.Equal(Tile.TileState.MATCHABLE, t.State));
        Assert.Equal(hinted[0].ImageIndex, hinted[1].ImageIndex);

        // The refused hint spends nothing and keeps HintUsed at 1. It opens the store and pauses
        // the game.
        play.SendMessage("OnClickHint");
        Assert.Equal(15, Wallet.GetItemCount("coin"));
        Assert.Equal(1, play.Game.HintUsed);
        Assert.Equal("StorePopup", Scene.CurrentPopup().name);
        Assert.Equal(Mahjong.GameState.PAUSE, play.Game.State);
    }

    [Fact]
    public void ResurgenceDealsALostBoardAgainForTheStuckPriceAndWithoutCoinsLeavesItLost()
    {
        // This is the six-tile layout that PlayTests expects to end in LOSE once its single free
        // pair is matched.
        PlaySceneHandler play = GameRun.Play(new Data.Level { tiles = new[] { "01000000", "03000001", "03040000", "01040001", "02080000", "02100000" } });
        GameRun.MatchFreePair(play.Game);

        // With no coins the click opens a popup, and closing that popup must leave the game lost.
        play.SendMessage("OnClickResurgence");
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Assert.Equal(Mahjong.GameState.LOSE, play.Game.State);

        // 30 coins is exactly the stuck price at use count 0, so the wallet ends at 0.
        Wallet.Gain("coin", 30);
        play.SendMessage("OnClickResurgence");

        Assert.Equal(0, Wallet.GetItemCount("coin"));
        Assert.Equal(Mahjong.GameState.PLAY, play.Game.State);
        Assert.True(play.Game.GetMatchablePairCount() > 0);
        Assert.False(GameObject.Find("PlayScene/resultText") != null);
    }

    [Fact]
    public void VideoRowPaysTenCoins()
    {
        OpenStore();

        // Host.Run(3) lets three seconds pass so the video row can finish before its 10 coins are
        // checked in both the wallet and the store's label.
        TapRow("coins10");
        Host.Run(3);

        Assert.Equal(10, Wallet.GetItemCount("coin"));
        Assert.Equal("10", Text("StorePopup/coinUI/txtCoin"));
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothing()
    {
        OpenStore();

        // The biller was not told to pay, so the purchase of the product id it records fails: no
        // coins are given, the store stays open and no lock message is left behind.
        TapRow("coins200");
        Host.Run(3);

        Assert.Equal("200coins", Store.Biller.Asked.Last());
        Assert.Equal(0, Wallet.GetItemCount("coin"));
        Assert.Equal("StorePopup", Scene.CurrentPopup().name);
        Assert.Null(Scene.LockMessage);
    }

    [Fact]
    public void PaidBundleOpensItsThreePackagesInThePackageListAndShowsAsBought()
    {
        // The bundle is bought from the package scene's coin button so that the package list is on
        // screen to lose its lock.
        Scene.CurrentScene().SendMessage("OnClickPlay");
        GameRun.Tap("PackageScene/coinUI");
        // PayNext(true) has to come before the tap so that the purchase the tap starts succeeds.
        Store.Biller.PayNext(true);

        TapRow("lakemountainfirecoin_bundle1");
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Host.Run(3);

        // Packages 5 to 7 open and package 8 stays locked. The restart that follows shows the
        // opening was saved and not only held in memory.
        Assert.Equal(new[] { true, true, true, false }, new[] { 5, 6, 7, 8 }.Select(p => Data.Root.Data.packages[p].record.isOpened));
        Assert.NotNull(GameObject.Find("StorePopup/itemRoot/lakemountainfirecoin_bundle1/mask"));
        Assert.Null(GameObject.Find("StorePopup/itemRoot/lakemountainfirecoin_bundle1/buyBtn"));
        Assert.Null(GameObject.Find("PackageScene/list/mountain/lock"));
        GameRun.Restart();
        Assert.True(Data.Root.Data.packages[6].record.isOpened);
    }

    [Fact]
    public void NoticePopupPaysItsRewardWhenClosed()
    {
        // The popup's parameter is the reward, and nothing is paid while the popup is shown.
        Scene.ShowPopup("CoinSystemNoticePopup", 50);
        Assert.Equal(0, Wallet.GetItemCount("coin"));

        Scene.CurrentPopup().SendMessage("OnClickClose");

        Assert.Equal(50, Wallet.GetItemCount("coin"));
        Assert.Equal("50", Text("MainScene/coinUI/txtCoin"));
    }
}
