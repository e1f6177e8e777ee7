/*
 * Plays levels through the real scenes to check dealing, the package and level lists, which tiles
 * are free, how boards end, shuffling, star timing and resuming a saved game. Each case starts a
 * fresh run in the constructor, and cases that spend coins add them first. Boards come either from
 * a pack and level index or from a Data.Level with its own tile strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    public PlayTests()
    {
        GameRun.Start();
    }

    [Fact]
    public void DealtBoardPairsEveryFaceAndClearsToWin()
    {
        Mahjong game = GameRun.Play(0, 0).Game;

        // Face 0 is never dealt. Normal faces come in even counts so each one can be paired, while
        // season tiles are only checked to be even in total.
        Assert.All(game.Tiles, t => Assert.NotEqual(0, t.ImageIndex));
        Assert.All(game.Tiles.Where(t => t.Type == Tile.TileType.NORMAL).GroupBy(t => t.ImageIndex), g => Assert.Equal(0, g.Count() % 2));
        Assert.Equal(0, game.Tiles.Count(t => t.Type == Tile.TileType.SEASON) % 2);

        while (game.State == Mahjong.GameState.PLAY)
        {
            GameRun.MatchFreePair(game);
        }

        Assert.Equal(Mahjong.GameState.WIN, game.State);
        // After a win every child of the board object is inactive, so no tile stays on screen.
        Assert.All(GameObject.Find("PlayScene/board").transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
    }

    [Fact]
    public void PackageAndLevelListsStartAnOpenLevelOfAnotherPackAndShowItsClear()
    {
        Scene.CurrentScene().SendMessage("OnClickPlay");
        // Lake is locked, so the tap leaves the package scene in place.
        GameRun.Tap("PackageScene/list/lake");
        Assert.Equal("PackageScene", Scene.CurrentScene().name);
        Assert.NotNull(GameObject.Find("PackageScene/list/lake/lock"));

        GameRun.Tap("PackageScene/list/earth");
        // Level 2 of earth is still locked, so the tap stays in the level list. Level 1 starts as
        // "2-1" because earth is the second pack.
        GameRun.Tap("LevelScene/list/Level2");
        Assert.Equal("LevelScene", Scene.CurrentScene().name);
        GameRun.Tap("LevelScene/list/Level1");
        Assert.Equal("2-1", GameObject.Find("PlayScene/levelText").GetComponent<tk2dTextMesh>().text);

        GameRun.Win(Scene.CurrentScene().GetComponent<PlaySceneHandler>().Game);
        Scene.CurrentPopup().SendMessage("OnClickClose");
        // Closing the result popup and letting three seconds pass brings back the level list, now
        // with level 1 at three stars and level 2 unlocked.
        Host.Run(3);
        Assert.Equal("3", GameObject.Find("LevelScene/list/Level1/stars").GetComponent<tk2dTextMesh>().text);
        Assert.Null(GameObject.Find("LevelScene/list/Level2/lock"));

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // Earth reports one of its 90 levels cleared.
        Assert.Equal("1/90", GameObject.Find("PackageScene/list/earth/cleared").GetComponent<tk2dTextMesh>().text);
    }

    [Fact]
    public void CoveredTileAndTileClosedOnBothSidesAreNotFree()
    {
        // Tiles two x apart sit side by side. Middle has neighbours on both sides and is not free,
        // while the row ends are free. Under, at x 8, is covered by over, which sits a layer up at
        // x 9, y 1. HalfRow shares over's row on layer 0.
        Tile left = NewTile(0, 0, 0), middle = NewTile(2, 0, 0), right = NewTile(4, 0, 0);
        Tile under = NewTile(8, 0, 0), over = NewTile(9, 1, 1), halfRow = NewTile(10, 1, 0);
        var tiles = new System.Collections.Generic.List<Tile> { left, middle, right, under, over, halfRow };

        Assert.True(TileUtil.IsTileMatchable(tiles, left));
        Assert.False(TileUtil.IsTileMatchable(tiles, middle));
        Assert.False(TileUtil.IsTileMatchable(tiles, under));
        Assert.True(TileUtil.IsTileMatchable(tiles, over));

        // Once left is matched, middle is open on one side and becomes free.
        left.Matched();
        Assert.True(TileUtil.IsTileMatchable(tiles, middle));
    }

    private static Tile NewTile(int x, int y, int layer)
    {
        Tile tile = new Tile();
        // Every tile gets face 1, so whether a tile is free depends only on its position and
        // layer.
        tile.Init(1, new Point(x, y), layer, null);
        return tile;
    }

    [Theory]
    // After the free pair of 2s, a 1 lies on a 1: two tiles, no free pair.
    [InlineData(new[] { "01000000", "01000001", "02040000", "02060000" }, Mahjong.GameState.STUCK, "STUCK")]
    // After the free pair of 2s, a 1 on a 3 and a 3 on a 1: four tiles, no free pair.
    [InlineData(new[] { "01000000", "03000001", "03040000", "01040001", "02080000", "02100000" }, Mahjong.GameState.LOSE, "NO MORE MOVES")]
    public void BoardWithNoFreePairEnds(string[] tiles, Mahjong.GameState end, string shown)
    {
        Mahjong game = GameRun.Play(new Data.Level { tiles = tiles }).Game;

        GameRun.MatchFreePair(game);

        Assert.Equal(end, game.State);
        Assert.Equal(shown, GameObject.Find("PlayScene/resultText").GetComponent<tk2dTextMesh>().text);
    }

    [Fact]
    public void ShuffleKeepsTheFacesAndLeavesAFreePair()
    {
        PlaySceneHandler play = GameRun.Play(0, 1);
        // The 100 coins pay for the shuffle. A pair is matched first so the shuffle acts on a
        // partly cleared board.
        PriveLio.Wallet.Gain("coin", 100);
        GameRun.MatchFreePair(play.Game);
        var faces = GameRun.Remaining(play.Game).Select(t => t.ImageIndex).OrderBy(i => i).ToList();

        play.SendMessage("OnClickShuffle");

        Assert.Equal(faces, GameRun.Remaining(play.Game).Select(t => t.ImageIndex).OrderBy(i => i).ToList());
        // After the shuffle, each remaining tile object must show the sprite of its face; face 7,
        // for example, gives "tile_07".
        Assert.All(GameRun.Remaining(play.Game), t => Assert.Equal("tile_" + t.ImageIndex.ToString("D2"), GameRun.TileObject(t).GetComponent<tk2dSprite>().spriteName));
        Assert.True(play.Game.GetMatchablePairCount() > 0);
        Assert.Equal(1, play.Game.ShuffleUsed);
    }

    [Fact]
    public void StarsDropPastTheMilestoneAndPastTwelveTenthsOfIt()
    {
        Mahjong game = GameRun.Play(0, 0).Game;
        int milestone = game.CurrentLevel.TimeMileStone;

        // With a milestone of M seconds, three stars hold at M-1. At M+1 the third star goes off,
        // and after a further 0.2·M, at 1.2·M+1, the second goes off too. For M = 100 that is
        // three stars at 99 s, two at 101 s and one at 121 s.
        Host.Run(milestone - 1);
        Assert.Equal(3, game.CurrentLevel.BrightStarCount);
        Host.Run(2);
        Assert.Equal(2, game.CurrentLevel.BrightStarCount);
        Assert.Equal("star_off", GameObject.Find("PlayScene/star3").GetComponent<tk2dSprite>().spriteName);
        Host.Run(milestone * 0.2f);
        Assert.Equal(1, game.CurrentLevel.BrightStarCount);
        Assert.Equal("star_off", GameObject.Find("PlayScene/star2").GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void LeftGameResumesAfterARestartWithItsTilesTimeAndStars()
    {
        Mahjong game = GameRun.Play(0, 1).Game;
        GameRun.MatchFreePair(game);
        // Running past the milestone leaves two stars, which the resumed game must keep.
        Host.Run(game.CurrentLevel.TimeMileStone + 2);
        string[] tiles = game.TileToString();

        // Leaving for the main scene saves the board, and the restart then reloads it from the
        // saved data.
        Scene.ChangeTo("MainScene", null);
        GameRun.Restart();
        GameRun.PlayFromTheLists("water", 1);
        // Yes on the continue popup resumes the saved pack 0, level 1 board instead of the first
        // level that was tapped.
        Scene.CurrentPopup().SendMessage("OnClickYes");
        Mahjong resumed = Scene.CurrentScene().GetComponent<PlaySceneHandler>().Game;

        // Tile strings are compared sorted because the resumed board may list them in another
        // order. Play time is compared in whole seconds.
        Assert.Equal(tiles.OrderBy(s => s), resumed.TileToString().OrderBy(s => s));
        Assert.Equal((int)game.PlayTime, (int)resumed.PlayTime);
        Assert.Equal(2, resumed.CurrentLevel.BrightStarCount);
    }
}
