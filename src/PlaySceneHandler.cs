using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one board: shows a tile object per tile, matches two tapped free tiles of the same face,
/// counts the play time against the level's milestones, and saves the board when left mid-game.
/// Opened with object[] { pack, level, isDaily } for a new board, or with the saved Data.Level to
/// resume the saved game. A won board pays ten coins a star through ClearPopup; a daily board is
/// not saved, and goes back to the calendar when won or left.
/// </summary>
public class PlaySceneHandler : MonoBehaviour, IGameScene, IMahjongInterface
{
    public static System.Action<Level> onClearedLevel;
    public static int wouldReward;

    [SerializeField]
    private GameObject board;
    [SerializeField]
    private tk2dTextMesh levelText;
    [SerializeField]
    private tk2dTextMesh timeText;
    [SerializeField]
    private tk2dTextMesh goalText;
    [SerializeField]
    private tk2dSprite star1;
    [SerializeField]
    private tk2dSprite star2;
    [SerializeField]
    private tk2dSprite star3;
    [SerializeField]
    private tk2dTextMesh resultText;
    [SerializeField]
    private PlayOverlayHandler overlay;
    [SerializeField]
    private UIController uiController;

    private Mahjong mahjong;
    private bool isDaily;
    private Tile selected;
    private Dictionary<Vector3, GameObject> tileObjects = new Dictionary<Vector3, GameObject>();

    public Mahjong Game
    {
        get { return mahjong; }
    }

    public void OnEnterScene(object param)
    {
        resultText.gameObject.SetActive(false);

        Data.Level saved = param as Data.Level;
        if (saved != null)
        {
            mahjong = new Mahjong(saved, this);
            mahjong.PlayTime = DataContainer<Data.Root>.Data.gameData.record.savedPlayTime;
        }
        else
        {
            object[] args = (object[])param;
            isDaily = (bool)args[2];
            mahjong = new Mahjong((int)args[0], (int)args[1], this, isDaily);
        }

        levelText.text = string.Format("{0}-{1}", mahjong.CurrentLevel.PackNumber + 1, mahjong.CurrentLevel.LevelNumber + 1);
        goalText.text = CommonFunc.FloatToTimeFormat(mahjong.CurrentLevel.TimeMileStone);
        OnStarCountChanged(mahjong.CurrentLevel.BrightStarCount);
        UpdateTime();
        ToggleTimer();
        ToggleGoal();
        overlay.GetCoinUI.InvalidateCoinCount();

        if (!BMSoundHelper.IsPlaying("bgm_play"))
        {
            BMSoundHelper.PlayBGM("bgm_play", 0);
        }
    }

    public void OnLeaveScene()
    {
        if (!isDaily)
        {
            mahjong.SaveCurrentGame();
        }
    }

    private void Update()
    {
        if (mahjong == null || mahjong.State != Mahjong.GameState.PLAY)
        {
            return;
        }

        mahjong.PlayTime += Time.deltaTime;
        mahjong.CurrentLevel.CheckMileStone(mahjong.PlayTime);
        UpdateTime();
        uiController.CountIdleTime(Time.deltaTime);
    }

    private void UpdateTime()
    {
        timeText.text = CommonFunc.FloatToTimeFormat(mahjong.PlayTime);
    }

    /// <summary>
    /// Only a game in play pauses, and only a paused one resumes: an ended board stays ended.
    /// </summary>
    public void PauseGame()
    {
        if (mahjong.State == Mahjong.GameState.PLAY)
        {
            mahjong.PauseGame();
        }
    }

    public void ResumeGame()
    {
        if (mahjong.State == Mahjong.GameState.PAUSE)
        {
            mahjong.ResumeGame();
        }
    }

    /// <summary>
    /// Pauses the game under PausePopup until it closes.
    /// </summary>
    private void OnClickPause()
    {
        if (mahjong.State == Mahjong.GameState.PLAY)
        {
            PauseGame();
            Scene.ShowPopup("PausePopup", null, result => ResumeGame());
        }
    }

    private static Data.Setting Setting
    {
        get { return DataContainer<Data.Root>.Data.gameData.record.setting; }
    }

    /// <summary>
    /// Shows or hides the free-tile highlight, the time and the goal as the saved settings say
    /// (SettingPopup sends these after changing one).
    /// </summary>
    private void ToggleUnmatchableEffect()
    {
        foreach (Tile tile in mahjong.Tiles)
        {
            OnChangeTileState(new Vector3(tile.Ground.x, tile.Ground.y, tile.LayerIndex), tile.State == Tile.TileState.MATCHABLE);
        }
    }

    private void ToggleTimer()
    {
        timeText.gameObject.SetActive(Setting.isShowTimeOn);
    }

    private void ToggleGoal()
    {
        goalText.gameObject.SetActive(Setting.isShowGoalsOn);
    }

    /// <summary>
    /// A hint, a shuffle and a resurgence each cost their price in coins, which grows with each
    /// use (CoinUIControl); without enough coins nothing is given and the store opens.
    /// </summary>
    private void OnClickHint()
    {
        uiController.OnInput();
        if (mahjong.State == Mahjong.GameState.PLAY && mahjong.GetMatchablePairCount() > 0 && Pay(CoinUIControl.GetPriceHint, "hint"))
        {
            CoinUIControl.useHintCount++;
            mahjong.Hint(!DataContainer<Data.Root>.Data.gameData.record.isTutorialClear);
        }
    }

    private void OnClickShuffle()
    {
        uiController.OnInput();
        if (mahjong.State == Mahjong.GameState.PLAY && Pay(CoinUIControl.GetPriceShuffle, "shuffle"))
        {
            CoinUIControl.useShuffleCount++;
            Select(null);
            ClearHints();
            mahjong.Shuffle(false, true);
        }
    }

    /// <summary>
    /// Deals a lost board again, for the stuck price, so that play goes on. A stuck board (its
    /// last two tiles on each other) cannot be dealt again.
    /// </summary>
    private void OnClickResurgence()
    {
        if (mahjong.State == Mahjong.GameState.LOSE && Pay(CoinUIControl.GetPriceStuck, "resurgence"))
        {
            CoinUIControl.useStuckedCount++;
            Select(null);
            ClearHints();
            mahjong.Shuffle(false, false);
            mahjong.ResumeGame();
            resultText.gameObject.SetActive(false);
        }
    }

    private bool Pay(int price, string reason)
    {
        if (CoinUIControl.GetCoinCount < price)
        {
            overlay.GetCoinUI.OnClickShop();
            return false;
        }

        PriveLio.Wallet.Gain("coin", -price, reason);
        PriveLio.Wallet.Save();
        overlay.GetCoinUI.InvalidateCoinCount();
        return true;
    }

    private void OnEscape()
    {
        if (isDaily)
        {
            BackToDaily();
            return;
        }
        Scene.Back(null);
    }

    /// <summary>
    /// A daily board goes back to its day in the calendar.
    /// </summary>
    private void BackToDaily()
    {
        Level level = mahjong.CurrentLevel;
        Scene.ChangeTo("DailyScene", new object[] { DailySceneHandler.PrevScene.PLAY, level.PackNumber, level.LevelNumber });
    }

    /// <summary>
    /// A free tile is selected; a second free tile of a matching face matches the pair, any other
    /// free tile takes the selection, and the selected tile again clears it.
    /// </summary>
    private void OnClickTile(tk2dUIItem item)
    {
        uiController.OnInput();
        if (mahjong.State != Mahjong.GameState.PLAY)
        {
            return;
        }

        Vector3 pos = item.transform.localPosition;
        Tile tile = mahjong[(int)pos.x, (int)pos.y, (int)pos.z];
        if (tile == null || tile.State != Tile.TileState.MATCHABLE)
        {
            return;
        }

        if (selected == null || selected == tile)
        {
            Select(selected == tile ? null : tile);
        }
        else if (IsPair(selected, tile))
        {
            Tile first = selected;
            Select(null);
            mahjong.Match(first, tile);
        }
        else
        {
            Select(tile);
        }
    }

    private static bool IsPair(Tile a, Tile b)
    {
        if (a.Type != Tile.TileType.NORMAL || b.Type != Tile.TileType.NORMAL)
        {
            return a.Type == b.Type;
        }
        return a.ImageIndex == b.ImageIndex;
    }

    private void Select(Tile tile)
    {
        if (selected != null)
        {
            Mark(selected.Ground.x, selected.Ground.y, selected.LayerIndex, "Selected", false);
        }
        selected = tile;
        if (tile != null)
        {
            Mark(tile.Ground.x, tile.Ground.y, tile.LayerIndex, "Selected", true);
        }
    }

    private void Mark(float x, float y, float z, string child, bool on)
    {
        GameObject obj;
        if (tileObjects.TryGetValue(new Vector3(x, y, z), out obj))
        {
            obj.transform.Find(child).gameObject.SetActive(on);
        }
    }

    private void ClearHints()
    {
        foreach (GameObject obj in tileObjects.Values)
        {
            obj.transform.Find("Hint").gameObject.SetActive(false);
        }
    }

    #region IMahjongInterface

    public void OnSetup(Mahjong game)
    {
        foreach (Tile tile in game.Tiles)
        {
            GameObject obj = new GameObject(string.Format("Tile_{0:D2}_{1:D2}_{2}", tile.Ground.x, tile.Ground.y, tile.LayerIndex));
            obj.transform.SetParent(board.transform, false);
            obj.transform.localPosition = new Vector3(tile.Ground.x, tile.Ground.y, tile.LayerIndex);
            obj.AddComponent<tk2dSprite>();
            obj.AddComponent<tk2dUIItem>().OnClickUIItem += OnClickTile;

            foreach (string child in new[] { "Selected", "Hint" })
            {
                GameObject mark = new GameObject(child);
                mark.transform.SetParent(obj.transform, false);
                mark.SetActive(false);
            }

            tileObjects[obj.transform.localPosition] = obj;
            OnShuffle(obj.transform.localPosition, tile.ImageIndex);
            OnChangeTileState(obj.transform.localPosition, tile.State == Tile.TileState.MATCHABLE);
            obj.SetActive(tile.State != Tile.TileState.MATCHED);
        }
    }

    public void OnMatchTile(Vector3 pos1, Vector3 pos2)
    {
        ClearHints();
        tileObjects[pos1].SetActive(false);
        tileObjects[pos2].SetActive(false);
    }

    /// <summary>
    /// A win opens ClearPopup, which counts the clear, and then tells the quests (the first level
    /// of the first pack is the tutorial); a won daily board is counted in its daily pack and goes
    /// back to the calendar.
    /// </summary>
    public void OnGameOver(bool isWin)
    {
        if (isWin && isDaily)
        {
            DataContainer<Data.Root>.Data.dailyPacks[mahjong.CurrentLevel.PackNumber].Clear(mahjong.CurrentLevel.LevelNumber, CommonFunc.Today);
            BackToDaily();
            return;
        }
        if (isWin)
        {
            wouldReward = 10 * mahjong.CurrentLevel.BrightStarCount;
            Scene.ShowPopup("ClearPopup", new object[] { mahjong.PlayTime, mahjong.CurrentLevel, mahjong.HintUsed, mahjong.ShuffleUsed, mahjong.ResurgenceUsed }, OnCloseClearPopup);

            if (mahjong.CurrentLevel.PackNumber == 0 && mahjong.CurrentLevel.LevelNumber == 0)
            {
                DataContainer<Data.Root>.Data.gameData.record.isTutorialClear = true;
                DataContainer<Data.Root>.Data.gameData.SaveContext();
            }

            if (onClearedLevel != null)
            {
                onClearedLevel(mahjong.CurrentLevel);
            }
            return;
        }

        resultText.gameObject.SetActive(true);
        resultText.text = mahjong.State == Mahjong.GameState.STUCK ? "STUCK" : "NO MORE MOVES";
    }

    /// <summary>
    /// Next plays the following level, Replay the same one again; Exit and Clear go back.
    /// </summary>
    private void OnCloseClearPopup(object result)
    {
        Level level = mahjong.CurrentLevel;
        switch ((string)result)
        {
            case "Next":
                Scene.ChangeTo("PlayScene", new object[] { level.PackNumber, level.LevelNumber + 1, false });
                break;
            case "Replay":
                Scene.ChangeTo("PlayScene", new object[] { level.PackNumber, level.LevelNumber, false });
                break;
            default:
                Scene.Back(null);
                break;
        }
    }

    public void OnUseHint(Vector3 pos1, Vector3 pos2)
    {
        Mark(pos1.x, pos1.y, pos1.z, "Hint", true);
        Mark(pos2.x, pos2.y, pos2.z, "Hint", true);
    }

    public void OnShuffle(Vector3 pos, int imgIndex)
    {
        tileObjects[pos].GetComponent<tk2dSprite>().SetSprite(string.Format("tile_{0:D2}", imgIndex));
    }

    public void OnStarCountChanged(int starCount)
    {
        star1.SetSprite(starCount >= 1 ? "star_on" : "star_off");
        star2.SetSprite(starCount >= 2 ? "star_on" : "star_off");
        star3.SetSprite(starCount >= 3 ? "star_on" : "star_off");
    }

    /// <summary>
    /// Blocked tiles are shown darkened while the free-tile highlight is on.
    /// </summary>
    public void OnChangeTileState(Vector3 pos, bool isMatchable)
    {
        GameObject obj;
        if (tileObjects.TryGetValue(pos, out obj))
        {
            obj.GetComponent<tk2dSprite>().color = isMatchable || !Setting.isFreeTileHightlightOn ? Color.white : Color.gray;
        }
    }

    #endregion
}
