using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on fresh saved data, and plays it through its scenes.
/// </summary>
public static class GameRun
{
    public static void Start()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "mahjong-tests", System.Environment.ProcessId.ToString());
        PlayerPrefs.DeleteAll();
        Restart();
    }

    /// <summary>
    /// A new run of the program on the data saved so far.
    /// </summary>
    public static void Restart()
    {
        Host.Reset();
        Director.isRatePopupOpened = false;
        new GameObject("Director").AddComponent<Director>();
        Host.Frame();
    }

    public static PlaySceneHandler Play(object param)
    {
        Scene.ChangeTo("PlayScene", param);
        Host.Frame();
        return Scene.CurrentScene().GetComponent<PlaySceneHandler>();
    }

    public static PlaySceneHandler Play(int pack, int level)
    {
        return Play(new object[] { pack, level, false });
    }

    /// <summary>
    /// A touch on the object at that path.
    /// </summary>
    public static void Tap(string path)
    {
        GameObject.Find(path).GetComponent<tk2dUIItem>().SimulateClick();
    }

    /// <summary>
    /// From the main scene, Play, then the package and the level (numbered as shown) tapped.
    /// </summary>
    public static void PlayFromTheLists(string package, int level)
    {
        Scene.CurrentScene().SendMessage("OnClickPlay");
        Tap("PackageScene/list/" + package);
        Tap("LevelScene/list/Level" + level);
    }

    public static GameObject TileObject(Tile tile)
    {
        return GameObject.Find(string.Format("PlayScene/board/Tile_{0:D2}_{1:D2}_{2}", tile.Ground.x, tile.Ground.y, tile.LayerIndex));
    }

    public static void Tap(Tile tile)
    {
        TileObject(tile).GetComponent<tk2dUIItem>().SimulateClick();
    }

    public static void MatchFreePair(Mahjong game)
    {
        Tile[] pair = game.GetMatchablePair();
        Tap(pair[0]);
        Tap(pair[1]);
    }

    public static void Win(Mahjong game)
    {
        while (game.State == Mahjong.GameState.PLAY)
        {
            MatchFreePair(game);
        }
    }

    /// <summary>
    /// Marks levels cleared in the saved data, as earlier play would have.
    /// </summary>
    public static void MarkCleared(int pack, params int[] levels)
    {
        foreach (int level in levels)
        {
            Data.Level data = Data.Root.Data.packages[pack].levels[level];
            data.record.clearCount = 1;
            data.SaveContext();
        }
    }

    public static List<Tile> Remaining(Mahjong game)
    {
        return game.Tiles.Where(t => t.State != Tile.TileState.MATCHED).ToList();
    }
}
