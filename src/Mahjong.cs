/*
 * Runs one mahjong solitaire board. It builds tile layers from a Level, tracks which tiles are
 * free to match, and decides win, lose or stuck after each match. Tiles call back through the
 * ITileListener methods, and the class forwards positions as Vector3 (x, y, layer) to an
 * IMahjongInterface listener that may be null. Hint and Shuffle work on the current matchable set;
 * Shuffle works out new images on copies so the board stays clearable, then writes them onto the
 * real tiles. Usage counters, save data and analytics events go to the shared DataContainer root.
 */
using System.Linq;

public class Mahjong : ITileListener
{
    /// <summary>
    /// Orders tiles by LayerIndex only, ascending; tiles on the same layer compare equal. For
    /// example, layer 1 against layer 3 gives -1.
    /// </summary>
    private class TileComparer : System.Collections.Generic.IComparer<Tile>
    {
        public int Compare(Tile t1, Tile t2)
        {
            int firstLayer = t1.LayerIndex;
            int secondLayer = t2.LayerIndex;

            if (firstLayer > secondLayer)
            {
                return 1;
            }
            if (firstLayer == secondLayer)
            {
                return 0;
            }

            return -1;
        }
    }

    /// <summary>
    /// This class sets PLAY after setup or resume, PAUSE on pause, and WIN, LOSE or STUCK once the
    /// board ends. READY is only the field's default before SetupGame finishes.
    /// </summary>
    public enum GameState
    {
        READY,
        PLAY,
        PAUSE,
        WIN,
        LOSE,
        // 마지막 2개만 있으면 겜 종료
        STUCK
    }

    GameState state;
    public GameState State
    {
        get { return state; }
    }

    /// <summary>
    /// Holds one TileLayer per layer index, in order, so layers[z] is layer z; SetupGame refills
    /// it.
    /// </summary>
    System.Collections.Generic.List<TileLayer> layers = new System.Collections.Generic.List<TileLayer>();

    /// <summary>
    /// Flattens all layers into a new list on every read, lowest layer first, so a caller that
    /// reads it inside a loop rebuilds it each time.
    /// </summary>
    public System.Collections.Generic.List<Tile> Tiles
    {
        get
        {
            System.Collections.Generic.List<Tile> tiles = new System.Collections.Generic.List<Tile>();
            foreach (var layer in layers)
            {
                tiles.AddRange(layer.Tiles);
            }

            return tiles;
        }
    }

    /// <summary>
    /// May be null; every notification in this class checks it before calling.
    /// </summary>
    IMahjongInterface listener;

    /// <summary>
    /// Callers accumulate this through the setter. SetupGame zeroes it and SaveCurrentGame
    /// truncates it to an int.
    /// </summary>
    float _playTime;
    public float PlayTime
    {
        get { return _playTime; }
        set { _playTime = value; }
    }

    /// <summary>
    /// Only the first constructor sets this; when true, hint and shuffle analytics are skipped.
    /// </summary>
    bool isDaily;

    // -------------------------------------------------------------------------
    // XY축 / 레이어로 타일 좌표 찾기
    public Tile this[int x, int y, int z]
    {
        get
        {
            PriveLio.Diagnostics.Debugger.Assert(x >= 0);
            PriveLio.Diagnostics.Debugger.Assert(y >= 0);
            PriveLio.Diagnostics.Debugger.Assert(z >= 0 && z < layers.Count);

            // Delegates to the layer's own x, y lookup. Here x and y are only checked to be
            // non-negative; their upper bounds are left to TileLayer.
            return layers[z][x, y];
        }
    }

    #region Constructor
    /// <summary>
    /// Builds the level from pack and level numbers and subscribes to its star count changes, then
    /// lays out the board.
    /// </summary>
    public Mahjong(int _packNum, int _levelNum, IMahjongInterface _listener, bool isDaily = false)
    {
        listener = _listener;
		this.isDaily = isDaily;
		currentLevel = new Level(_packNum, _levelNum, this, this.isDaily);

		currentLevel.onStarCountChanged += OnStarCountChanged;

        SetupGame();
    }

    /// <summary>
    /// Builds the board from an already loaded level record. isDaily keeps its default of false
    /// here, so analytics are sent.
    /// </summary>
    public Mahjong(Data.Level level, IMahjongInterface _listener)
    {
		listener = _listener;
		currentLevel = new Level(level, this);
		currentLevel.onStarCountChanged += OnStarCountChanged;

		SetupGame();
    }
    #endregion

    // -------------------------------------------------------------------------
    Level currentLevel;
    public Level CurrentLevel
    {
        get { return currentLevel; }
    }

    /// <summary>
    /// Counts hints used in this game. SetupGame resets it and Hint compares it against 10.
    /// </summary>
    int hintUsed;

    public int HintUsed
    {
        get { return hintUsed; }
    }

    /// <summary>
    /// Counts only shuffles called with isActive true.
    /// </summary>
    int shuffleUsed;

    public int ShuffleUsed
    {
        get { return shuffleUsed; }
    }

    /// <summary>
    /// Counts shuffles called with isActive false.
    /// </summary>
    int resurgenceUsed;

    public int ResurgenceUsed
    {
        get { return resurgenceUsed; }
    }

    public TileLayer GetLayer(int index)
    {
        PriveLio.Diagnostics.Debugger.Assert(layers != null, "Mahjong.GetLayer - Layer List is null");
        PriveLio.Diagnostics.Debugger.Assert(index >= 0, "Mahjong.GetLayer - index is < 0");
        PriveLio.Diagnostics.Debugger.Assert(index < layers.Count, "Mahjong.GetLayer - index is > Layers.Count");

        return layers[index];
    }

    private void SetupGame()
    {
        // Clearing means the method starts from an empty list whenever it runs.
        if (layers.Count > 0)
        {
            layers.Clear();
        }

        // -------------------------------------------------------------------------
        _playTime = 0;

        hintUsed = 0;
        shuffleUsed = 0;
        resurgenceUsed = 0;

        // -------------------------------------------------------------------------
        for (int i = 0; i <= currentLevel.TopLayerIndex; i++)
        {
            // TopLayerIndex is inclusive, so a level with top index 2 yields three layers: 0, 1
            // and 2.
            TileLayer layer = new TileLayer();
            layer.Init(i, currentLevel.GetTilesWithLayerIndex(i));

            layers.Add(layer);
        }

        // Matchability is set only after every layer exists, because each check is given the full
        // tile list across all layers.
        foreach (var tile in Tiles)
        {
            tile.SetMatchable(TileUtil.IsTileMatchable(Tiles, tile));
        }

        // -------------------------------------------------------------------------
        if (listener != null)
        {
            // The listener sees the finished board before the state turns to PLAY.
            listener.OnSetup(this);
        }

        // -------------------------------------------------------------------------
        state = GameState.PLAY;
    }

    /// <summary>
    /// 판을 다시 세팅합니다.
    /// </summary>
    public void ResetGame()
    {
        // Resets each layer only; play time, usage counters and state are left as they are.
        foreach (TileLayer layer in layers)
        {
            layer.Reset();
        }
    }

    public void PauseGame()
    {
        state = GameState.PAUSE;
    }

    public void SaveCurrentGame()
    {
        // Nothing is saved once the game has ended or when no matchable pair remains.
        if (state == GameState.WIN ||
            state == GameState.LOSE ||
            state == GameState.STUCK ||
            GetMatchablePairCount() == 0)
        {
            return;
        }

        // The saved level copies index, time and record from the stored entry for this pack and
        // level, and replaces its tiles with the unmatched tiles now on the board.
        Data.Level saveLevel = new Data.Level();
        Data.Level levelRecord = DataContainer<Data.Root>.Data.packages[currentLevel.PackNumber].levels[currentLevel.LevelNumber];

        saveLevel.index = levelRecord.index;
        saveLevel.time = levelRecord.time;
        saveLevel.record = levelRecord.record;
        saveLevel.tiles = TileToString();

        DataContainer<Data.Root>.Data.gameData.record.savedPackIndex = currentLevel.PackNumber;
        // Fractions of play time are dropped; for example, 83.9 is saved as 83.
        DataContainer<Data.Root>.Data.gameData.record.savedPlayTime = (int)_playTime;

        DataContainer<Data.Root>.Data.gameData.record.savedStarCount = currentLevel.BrightStarCount;

        DataContainer<Data.Root>.Data.gameData.record.savedLevel = saveLevel;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
    }

    public string[] TileToString()
    {
        System.Collections.Generic.List<string> strings = new System.Collections.Generic.List<string>();

        foreach (var tile in Tiles)
        {
            if (tile.State == Tile.TileState.MATCHED) continue;

            // Each unmatched tile becomes four two-digit fields: image, x, y, layer. For example,
            // image 7 at (12, 4) on layer 1 gives "07120401". Values of 100 or more widen the
            // string.
            string str = string.Format("{0:D2}{1:D2}{2:D2}{3:D2}", tile.ImageIndex, tile.Ground.x, tile.Ground.y, tile.LayerIndex);
            strings.Add(str);
        }

        return strings.ToArray();
    }

    public void ResumeGame()
    {
        state = GameState.PLAY;
    }

    public void ForceGameOver()
    {
        state = GameState.LOSE;

        if (listener != null)
        {
            listener.OnGameOver(false);
        }
    }

    public void ForceGameWin()
    {
        state = GameState.WIN;

        if (listener != null)
        {
            listener.OnGameOver(true);
        }
    }

    /// <summary>
    /// No board-level checks happen here; refreshing, reporting and end-of-game checks live in
    /// OnMatchTile.
    /// </summary>
    public void Match(Tile t1, Tile t2)
    {
        t1.MatchTile(t2);
    }

    /// <summary>
    /// Tutorial and daily hints are not reported; the reported level number is one-based.
    /// </summary>
    private void HintUseTj(bool isTutorial)
    {
        if (isTutorial || isDaily) return;

        // The event name is "NORMAL_" followed by the pack's display value.
        string evName = "NORMAL_" + DataContainer<Data.Root>.Data.packages[currentLevel.PackNumber].display;
        var attr = new System.Collections.Generic.Dictionary<string, string> { { "hit", (currentLevel.LevelNumber + 1).ToString() } };

        Obdatec.Extend.MonoSingleton<Obdatec.TjManager, Obdatec.TjBase>.Instance.TJCustomEvent(evName, attr);
        UnityEngine.Debug.Log("统计提示道具使用:" + evName);
    }

    private void ShuffleUseTj(bool isActive)
    {
        // Only daily games are skipped; unlike hints, tutorial use is not filtered here.
        if (isDaily) return;

        string evName = "NORMAL_" + DataContainer<Data.Root>.Data.packages[currentLevel.PackNumber].display;
        System.Collections.Generic.Dictionary<string, string> attr = null;

        // isActive picks the attribute key: "shuffle" when true, "resurgence" otherwise, matching
        // the counter that Shuffle increments.
        if (isActive)
        {
            attr = new System.Collections.Generic.Dictionary<string, string> { { "shuffle", (currentLevel.LevelNumber + 1).ToString() } };
        }
        else
        {
            attr = new System.Collections.Generic.Dictionary<string, string> { { "resurgence", (currentLevel.LevelNumber + 1).ToString() } };
        }

        Obdatec.Extend.MonoSingleton<Obdatec.TjManager, Obdatec.TjBase>.Instance.TJCustomEvent(evName, attr);
        UnityEngine.Debug.Log("统计重洗道具使用:" + evName);
    }
    /// <summary>
    /// Static hooks raised by Hint. onUseFirstHint fires when the saved hint count is still 0 after
    /// the tutorial is cleared. onUseHintTenTimes fires once ever, at the tenth hint of one game.
    /// </summary>
    public static System.Action onUseFirstHint = null;
    public static System.Action onUseHintTenTimes = null;
    public void Hint(bool isTutorial = false)
    {
        // The pair is picked before any counting. GetMatchablePair returns two nulls when fewer
        // than two tiles are matchable.
        Tile[] pairTiles = GetMatchablePair();
        PriveLio.Diagnostics.Debugger.Assert(pairTiles.Length == 2);

        hintUsed++;

        // 统计提示使用
        HintUseTj(isTutorial);

        // Fires only when this game's count reaches exactly 10 and the saved flag is unset; the
        // flag is then saved so later games skip this.
        if (hintUsed == 10 && !DataContainer<Data.Root>.Data.gameData.record.isUsedHintTenTimes)
        {
            if (onUseHintTenTimes != null)
            {
                onUseHintTenTimes();
            }

            DataContainer<Data.Root>.Data.gameData.record.isUsedHintTenTimes = true;
            DataContainer<Data.Root>.Data.gameData.SaveContext();
        }

        // The persistent hint count only grows after the tutorial is cleared, so tutorial hints
        // neither raise onUseFirstHint nor count.
        if (DataContainer<Data.Root>.Data.gameData.record.isTutorialClear)
        {
            if (DataContainer<Data.Root>.Data.gameData.record.usedHintCount == 0)
            {
                if (onUseFirstHint != null)
                {
                    onUseFirstHint();
                }
            }

            DataContainer<Data.Root>.Data.gameData.record.usedHintCount++;
            DataContainer<Data.Root>.Data.gameData.SaveContext();
        }

        if (listener != null)
        {
            // Reports both tiles as (x, y, layer) positions; the pair is only shown, not matched.
            listener.OnUseHint(GetTilePos(pairTiles[0]), GetTilePos(pairTiles[1]));
        }
    }

    /// <summary>
    /// Static hooks raised by Shuffle: one for the first shuffle ever recorded, one for the tenth
    /// active shuffle of one game.
    /// </summary>
    public static System.Action onUseFirstShuffle = null;
    public static System.Action onUseShuffleTenTimes = null;
    /// <summary>
    /// Reassigns images so the board can still be cleared. It works on copies of the unmatched
    /// tiles. It repeatedly gives two free copies two compatible images and marks them matched to
    /// expose what they covered, until no free copy remains. Then it writes the images onto the
    /// real tiles.
    /// </summary>
    public void Shuffle(bool isFree, bool isActive)
    {
        // 일단 목록을 만들고
        System.Collections.Generic.List<Tile> shuffleTiles = new System.Collections.Generic.List<Tile>();
        // 이미지 인덱스를 저장하고
        System.Collections.Generic.List<int> imageIndices = new System.Collections.Generic.List<int>();

        System.Collections.Generic.List<Tile> matchables = new System.Collections.Generic.List<Tile>();

        foreach (Tile tile in Tiles)
        {
            if (tile.State == Tile.TileState.MATCHED)
            {
                continue;
            }

            // Copies are built from position and layer only. The images are collected separately
            // in imageIndices, one entry per unmatched tile, and are dealt out again below.
            Tile copy = new Tile();
            copy.Init(0, tile.Ground, tile.LayerIndex, null);

            shuffleTiles.Add(copy);
            imageIndices.Add(tile.ImageIndex);
        }

        PriveLio.Diagnostics.Debugger.Assert(shuffleTiles.Count > 0, "Mahjong.Shuffle :: shuffleTiles Count is 0.");
        PriveLio.Diagnostics.Debugger.Assert(imageIndices.Count > 0, "Mahjong.Shuffle :: imageIndices Count is 0.");

        foreach (var tile in shuffleTiles)
        {
            tile.SetMatchable(TileUtil.IsTileMatchable(shuffleTiles, tile));

            if (tile.State == Tile.TileState.MATCHABLE)
            {
                matchables.Add(tile);
            }
        }

        PriveLio.Diagnostics.Debugger.Assert(shuffleTiles.Count % 2 == 0, "Mahjong.Shuffle - Tile Count is wrong");
        PriveLio.Diagnostics.Debugger.Assert(shuffleTiles.Count == imageIndices.Count, "Mahjong.Shuffle - Tile Count != image Count ");

        // 생성할 수 있는 솔루션이 나올 때까지 셔플한다!!!!
        System.Random rnd = new System.Random();
        System.Collections.Generic.List<Tile> layeredTiles = null;
        System.Collections.Generic.List<Tile> highestLayer = null;

        System.Collections.Generic.List<int> pickedIndices = null;

        PriveLio.Diagnostics.Debugger.Assert(matchables.Count > 0, "Mahjong.Shuffle :: matchables Count is 0.");

        do
        {
            // Free copies that have tiles below them take priority, so each step tends to uncover
            // lower tiles.
            layeredTiles = matchables.FindAll(t => TileUtil.HasBelowTiles(shuffleTiles, t));

            Tile tile1 = null;
            Tile tile2 = null;

            if (layeredTiles.Count > 0)
            {
                // A single stacked copy is paired with any other free copy.
                if (layeredTiles.Count == 1)
                {
                    tile1 = layeredTiles[0];
                    tile2 = matchables.Find(t => t != tile1);
                }
                else
                {
                    // 해당 레이어에서 가장 높은 것을 찾은 후 그것들끼리 매치시킬 것!!!!
                    int highest = layeredTiles.Max(t => t.LayerIndex);
                    // Only copies on the topmost of those layers are considered; when there are
                    // two or more, a random two are taken.
                    highestLayer = layeredTiles.FindAll(t => t.LayerIndex == highest);

                    if (highestLayer.Count >= 2)
                    {
                        // 랜덤 두 개
                        pickedIndices = Enumerable.Range(0, highestLayer.Count).OrderBy(x => rnd.Next()).Take(2).ToList();

                        tile1 = highestLayer[pickedIndices[0]];
                        tile2 = highestLayer[pickedIndices[1]];
                    }
                    else
                    {

                        PriveLio.Diagnostics.Debugger.Assert(highestLayer.Count > 0, "Mahjong.Shuffle :: highestLayer Count is 0.");
                        // A lone top-layer copy is paired with a stacked copy from the next lower
                        // layer that has one. Because it was the only copy on the top layer, the
                        // remaining stacked copies all lie lower, so the downward scan finds one.
                        tile1 = highestLayer[0];
                        layeredTiles.Remove(tile1);

                        for (int i = highest - 1; i >= 0; --i)
                        {
                            highestLayer = layeredTiles.FindAll(t => t.LayerIndex == i);
                            if (highestLayer.Count > 0)
                            {
                                break;
                            }
                        }

                        tile2 = highestLayer[0];
                    }
                }
            }
            else
            {
                // When nothing is stacked, any two free copies are chosen at random. This needs
                // two entries in matchables, which the top-up at the end of the loop supplies when
                // only one is free.
                pickedIndices = Enumerable.Range(0, matchables.Count).OrderBy(x => rnd.Next()).Take(2).ToList();

                tile1 = matchables[pickedIndices[0]];
                tile2 = matchables[pickedIndices[1]];
            }

            PriveLio.Diagnostics.Debugger.Assert(tile1 != tile2, "Mahjong.Shuffle - tile1, tile2 is same one");
            PriveLio.Diagnostics.Debugger.Assert(tile1 != null, "Mahjong.Shuffle - tile1 is null");
            PriveLio.Diagnostics.Debugger.Assert(tile2 != null, string.Format("matchables.Count : {0} | layeredTiles.Count {1} | Statte : {2}", matchables.Count, layeredTiles.Count, -1));

            // A random remaining image is taken and its first occurrence removed, then a partner
            // image is removed. Any image in 35–38 pairs with any other in 35–38, and the same
            // holds for 39–42; every other image needs an equal value.
            int imgIndex = imageIndices[UnityEngine.Random.Range(0, imageIndices.Count)];
            imageIndices.Remove(imgIndex);

            int pairImgIndex = 0;

            PriveLio.Diagnostics.Debugger.Assert(imageIndices.Count > 0, "Mahjong.Shuffle :: imageIndices Count is 0 (Line 326).");

            if (imgIndex >= 35 && imgIndex <= 38)
            {
                pairImgIndex = imageIndices.Find(i => i >= 35 && i <= 38);
            }
            else if (imgIndex >= 39 && imgIndex <= 42)
            {
                pairImgIndex = imageIndices.Find(i => i >= 39 && i <= 42);
            }
            else
            {
                pairImgIndex = imageIndices.Find(i => i == imgIndex);
            }

            imageIndices.Remove(pairImgIndex);

            tile1.Shuffle(imgIndex);
            tile2.Shuffle(pairImgIndex);

            // Marking both copies matched frees the copies they covered or flanked, which the
            // recount below picks up.
            tile1.Matched();
            tile2.Matched();

            imageIndices.TrimExcess();

            matchables.Clear();
            foreach (var tile in shuffleTiles)
            {
                if (tile.State == Tile.TileState.MATCHED)
                {
                    continue;
                }

                tile.SetMatchable(TileUtil.IsTileMatchable(shuffleTiles, tile));

                if (tile.State == Tile.TileState.MATCHABLE)
                {
                    matchables.Add(tile);
                }
            }

            // When only one free copy remains, an unmatchable one is added so the next round still
            // has two tiles to pair.
            if (matchables.Count == 1)
            {
                matchables.Add(shuffleTiles.Find(t => t.State == Tile.TileState.UNMATCHABLE));
            }
        }
        while (matchables.Count > 0);

        // Each real tile at the copy's position and layer takes the image assigned to that copy.
        foreach (Tile tile in shuffleTiles)
        {
            this[tile.Ground.x, tile.Ground.y, tile.LayerIndex].Shuffle(tile.ImageIndex);
        }

        if (isActive)
        {
            shuffleUsed++;
        }
        else
        {
            resurgenceUsed++;
        }

        ShuffleUseTj(isActive);

        // The ten-shuffle hook counts only active shuffles of this game, while the first-shuffle
        // hook and the saved count include resurgences too.
        if (shuffleUsed == 10 && !DataContainer<Data.Root>.Data.gameData.record.isUsedShuffleTenTimes)
        {
            if (onUseShuffleTenTimes != null)
            {
                onUseShuffleTenTimes();
            }

            DataContainer<Data.Root>.Data.gameData.record.isUsedShuffleTenTimes = true;
            DataContainer<Data.Root>.Data.gameData.SaveContext();
        }

        if (DataContainer<Data.Root>.Data.gameData.record.usedShuffleCount == 0)
        {
            if (onUseFirstShuffle != null)
            {
                onUseFirstShuffle();
            }
        }
        DataContainer<Data.Root>.Data.gameData.record.usedShuffleCount++;
        DataContainer<Data.Root>.Data.gameData.SaveContext();
    }

    /// <summary>
    /// Relays the level's star count event to the listener.
    /// </summary>
    public void OnStarCountChanged(int starCount)
    {
        if(listener != null)
        {
            listener.OnStarCountChanged(starCount);
        }
    }

    /// <summary>
    /// Checks whether a tile is free on a trial list. It is blocked by any unmatched tile on the
    /// next layer that covers one of its bound points. Otherwise it is free when the neighbour two
    /// units to its left or right is missing or matched. The layer-above check runs only when
    /// LayerIndex + 1 is below TopLayerIndex, and the left check only when x is at least 2.
    /// </summary>
    private bool IsShuffledTileMatchable(System.Collections.Generic.List<Tile> targetList, Tile target)
    {
        PriveLio.Diagnostics.Debugger.Assert(currentLevel != null);
        PriveLio.Diagnostics.Debugger.Assert(targetList != null && targetList.Count != 0);
        PriveLio.Diagnostics.Debugger.Assert(target != null);

        int targetLayer = target.LayerIndex;

        // 다음레이어에 이 타일이 올라가 있으면 매치 불가능
        if (target.LayerIndex + 1 < currentLevel.TopLayerIndex)
        {
            foreach (Point pt in target.Bounds)
            {
                Tile top = targetList.Find(t => t.LayerIndex == targetLayer + 1 && t.ContainPoint(pt));
                if (top != null)
                {
                    if (top.State != Tile.TileState.MATCHED)
                    {
                        return false;
                    }
                }
            }
        }

        // 왼쪽에 이 타일이 없으면 매치 가능
        if (target.Ground.x - 2 >= 0)
        {
            Point leftPt = new Point(target.Ground.x - 2, target.Ground.y);
            Tile leftTile = targetList.Find(t => t.LayerIndex == targetLayer && t.ContainPoint(leftPt));
            if (leftTile == null)
            {
                return true;
            }
            else
            {
                if (leftTile.State == Tile.TileState.MATCHED)
                {
                    return true;
                }
            }
        }

        // 오른쪽에 이 타일이 없으면 매치 가능
        Point rightPt = new Point(target.Ground.x + 2, target.Ground.y);
        Tile rightTile = targetList.Find(t => t.LayerIndex == targetLayer && t.ContainPoint(rightPt));
        if (rightTile == null)
        {
            return true;
        }
        else
        {
            if (rightTile.State == Tile.TileState.MATCHED)
            {
                return true;
            }
        }

        return false;
    }

    #region ITileListener 구현

    public void AutoZoom()
    {

    }

    /// <summary>
    /// Runs after a pair is matched: it refreshes every tile's matchability, reports the pair, then
    /// checks whether the game has ended.
    /// </summary>
    public void OnMatchTile(Tile tile, Tile other)
    {
        PriveLio.Diagnostics.Debugger.Assert(tile != null);
        PriveLio.Diagnostics.Debugger.Assert(other != null);

        // detect if tiles can be matched
        foreach (var _tile in Tiles)
        {
            // Tiles is rebuilt on each read, so a fresh full list is built and passed for every
            // tile.
            _tile.SetMatchable(TileUtil.IsTileMatchable(Tiles, _tile));
        }

        if (listener != null)
        {
            listener.OnMatchTile(GetTilePos(tile), GetTilePos(other));
        }

        // 게임 종료 검사
        if (IsAllTileMatched())
        {
            state = GameState.WIN;
            if (listener != null)
            {
                listener.OnGameOver(true);
            }
        }
        else if (GetMatchablePairCount() == 0)
        {
            // With no pair left, exactly two remaining tiles end the game as STUCK and any other
            // count as LOSE; both report OnGameOver(false).
            if (RemainTileCount() == 2)
            {
                state = GameState.STUCK;
            }
            else
            {
                state = GameState.LOSE;
            }
            if (listener != null)
            {
                listener.OnGameOver(false);
            }
        }
    }

    /// <summary>
    /// Forwards a tile's new image index, which is expected to be nonzero.
    /// </summary>
    public void OnShuffle(Tile tile, int imgIndex)
    {
        PriveLio.Diagnostics.Debugger.Assert(tile != null);
        PriveLio.Diagnostics.Debugger.Assert(imgIndex != 0);

        if (listener != null)
        {
            listener.OnShuffle(GetTilePos(tile), imgIndex);
        }
    }
    #endregion

    #region Level Progress

    /// <summary>
    /// Forwards a tile's matchability change along with its (x, y, layer) position.
    /// </summary>
    public void OnChangeState(Tile tile, bool isMatchable)
    {
        PriveLio.Diagnostics.Debugger.Assert(tile != null);
        UnityEngine.Vector3 pos = GetTilePos(tile);

        if (listener != null)
        {
            listener.OnChangeTileState(pos, isMatchable);
        }
    }

    /// <summary>
    /// Counts tiles not yet matched, across all layers.
    /// </summary>
    public int RemainTileCount()
    {
        PriveLio.Diagnostics.Debugger.Assert(Tiles != null);

        int count = 0;
        foreach (Tile tile in Tiles)
        {
            if (tile.State != Tile.TileState.MATCHED)
                count++;
        }

        return count;
    }

    /// <summary>
    /// True when every layer reports all its tiles matched; an empty layer list also counts as all
    /// matched.
    /// </summary>
    private bool IsAllTileMatched()
    {
        foreach (TileLayer layer in layers)
        {
            if (layer.IsAllTileMatched() == false)
            {
                return false;
            }
        }

        return true;
    }

    private System.Collections.Generic.List<Tile> GetMatchableTiles()
    {
        System.Collections.Generic.List<Tile> matchableTiles = new System.Collections.Generic.List<Tile>();
        foreach (TileLayer layer in layers)
        {
            matchableTiles.AddRange(layer.GetMatchableTiles());
        }

        return matchableTiles;
    }

    /// <summary>
    /// Visits the matchable tiles in random order and stops at the first one that has a partner. A
    /// flower pairs with any other flower, a season with any other season, and a normal tile with
    /// one of equal image index.
    /// </summary>
    public Tile[] GetMatchablePair()
    {
        System.Collections.Generic.List<Tile> matchables = GetMatchableTiles();
        if (matchables.Count < 2)
        {
            return new Tile[2];
        }

        System.Random rnd = new System.Random();
        // Take(matchables.Count) keeps every index, so this is a full random permutation.
        System.Collections.Generic.List<int> randomOrder = Enumerable.Range(0, matchables.Count).OrderBy(x => rnd.Next()).Take(matchables.Count).ToList();

        Tile target = null;
        Tile pairTile = null;

        int index = 0;

        do
        {
            target = matchables[randomOrder[index]];

            switch (target.Type)
            {
                case Tile.TileType.FLOWER:
                    pairTile = matchables.Find(t => t != target && t.Type == Tile.TileType.FLOWER);
                    break;
                case Tile.TileType.SEASON:
                    pairTile = matchables.Find(t => t != target && t.Type == Tile.TileType.SEASON);
                    break;
                case Tile.TileType.NORMAL:
                    pairTile = matchables.Find(t => t != target && t.ImageIndex == target.ImageIndex);
                    break;
                default:
                    PriveLio.Diagnostics.Debugger.Assert(true);
                    break;
            }

            index++;
        } while (pairTile == null);


        return new Tile[] { target, pairTile };
    }

    /// <summary>
    /// Every matchable tile adds half the size of its group (flowers, seasons, or tiles with the
    /// same image), and the sum is halved. For example, two normal tiles with image 5 each add 2 /
    /// 2 = 1, the sum is 2, and 2 / 2 = 1 is returned; a lone tile adds 0.
    /// </summary>
    public int GetMatchablePairCount()
    {
        System.Collections.Generic.List<Tile> matchables = GetMatchableTiles();
        if (matchables.Count == 0)
        {
            return 0;
        }
        int result = 0;
        int total = 0;

        for (int i = 0; i < matchables.Count; ++i)
        {
            Tile.TileType type = matchables[i].Type;
            switch (type)
            {
                case Tile.TileType.FLOWER:
                    total = matchables.FindAll(t => t.Type == Tile.TileType.FLOWER).Count;
                    break;
                case Tile.TileType.SEASON:
                    total = matchables.FindAll(t => t.Type == Tile.TileType.SEASON).Count;
                    break;
                case Tile.TileType.NORMAL:
                    total = matchables.FindAll(t => t.ImageIndex == matchables[i].ImageIndex).Count;
                    break;
                default:
                    PriveLio.Diagnostics.Debugger.Assert(true);
                    break;
            }

            result += total / 2;
        }

        return result / 2;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Packs ground x, y and layer into a Vector3, the form every listener call here uses.
    /// </summary>
    private UnityEngine.Vector3 GetTilePos(Tile tile)
    {
        PriveLio.Diagnostics.Debugger.Assert(tile != null);
        return new UnityEngine.Vector3(tile.Ground.x, tile.Ground.y, tile.LayerIndex);
    }

    /// <summary>
    /// Returns the first tile on that layer whose area contains the point, or null if none does.
    /// </summary>
    private Tile GetTileWithPos(int layerIndex, Point pt)
    {
        PriveLio.Diagnostics.Debugger.Assert(layerIndex >= 0);
        PriveLio.Diagnostics.Debugger.Assert(pt.x >= 0);
        PriveLio.Diagnostics.Debugger.Assert(pt.y >= 0);
        PriveLio.Diagnostics.Debugger.Assert(layerIndex < layers.Count);

        return layers[layerIndex].Tiles.Find(t => t.ContainPoint(pt));
    }
    #endregion
}
