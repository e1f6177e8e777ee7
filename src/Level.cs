/*
 * Builds one playable layout from level data. Each tile string is parsed into a Tile, and tiles
 * whose image slot is 0 get images assigned by a simulated play-through. GetTileFromData drives
 * this step: it calls GenerateRandomTileSet, which draws pair images from GetRandomTileIndices and
 * from the tilePool that the constructors fill beforehand. The object also tracks the star rating.
 * The rating starts at three or at a saved count, CheckMileStone compares play time against a time
 * milestone, and UseBrightStar lowers the count and reports it through onStarCountChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using PriveLio.Diagnostics;


public class Level
{
    /// <summary>
    /// Receives the star count after every UseBrightStar call that passes its guard, including item
    /// uses that leave the count unchanged.
    /// </summary>
    public System.Action<int> onStarCountChanged;
    /// <summary>
    /// Counts how often a tile index has been picked against a cap. isPickable turns false once
    /// count reaches max, and SetPickable overrides the flag until the next Picked call recomputes
    /// it. For example, with max 2 the tile is still pickable after one pick and not after two.
    /// </summary>
    protected class CountingTile
    {
        private int count;

        public int Count
        {
            get { return count; }
        }

        private int index;
        public int Index
        {
            get { return index; }
        }

        private int max;
        private bool isPickable;

        public CountingTile(int _index, int _max)
        {
            index = _index;
            count = 0;
            max = _max;
            isPickable = count < max;
        }

        public void Picked()
        {
            this.count++;
            isPickable = count < max;
        }

        public bool IsPickable()
        {
            return isPickable;
        }

        public void SetPickable(bool _isPickable)
        {
            this.isPickable = _isPickable;
        }
    }


    /// <summary>
    /// 47 equals the largest image index in the groups below.
    /// </summary>
    private const int IMAGE_TYPES = 47;

    private List<Tile> tiles = new List<Tile>();
    public List<Tile> TileData
    {
        get { return tiles; }
    }

    private int topLayerIndex;
    public int TopLayerIndex
    {
        get { return topLayerIndex; }
    }

    private int packNum;
    public int PackNumber
    {
        get { return packNum; }
    }

    private int levelNum;
    public int LevelNumber
    {
        get { return levelNum; }
    }

    private int timeMileStone;
    public int TimeMileStone
    {
        get { return timeMileStone; }
    }

    public string author;

    private int totalTileCount;
    public int TotalTileCount
    {
        get { return totalTileCount; }
    }

    private int brightStarCount;
    public int BrightStarCount
    {
        get { return brightStarCount; }
    }

    private bool isTimeMileStonePassed;
    public bool IsTimeMileStonePassed
    {
        get { return isTimeMileStonePassed; }
    }

    private bool hasItemUsed;
    public bool HasItemUsed
    {
        get { return hasItemUsed; }
    }


    /// <summary>
    /// Image indexes by group. 0 belongs to no group because in level data it marks a tile whose
    /// image is chosen at random.
    /// </summary>
    private List<int> bambooTiles = new List<int> { 1, 2, 3, 4, 5, 6, 6, 7, 8, 9 };
    private List<int> numberTiles = new List<int> { 10, 11, 12, 13, 14, 15, 16, 17, 18 };
    private List<int> circleTiles = new List<int> { 19, 20, 21, 22, 23, 24, 25, 26, 27 };
    private List<int> directionTiles = new List<int> { 28, 29, 30, 31 };
    private List<int> dragonTiles = new List<int> { 32, 33, 34 };
    private List<int> seasonTiles = new List<int> { 35, 36, 37, 38 };
    private List<int> flowerTiles = new List<int> { 39, 40, 41, 42 };
    private List<int> elementsTiles = new List<int> { 43, 44, 45, 46, 47 };
    /// <summary>
    /// Filled by each constructor before parsing, because GetTileFromData reads it. Season and
    /// flower groups are left out, so they only appear as the extra pairs added in
    /// GetRandomTileIndices.
    /// </summary>
    private List<int> tilePool = new List<int>();

    public Level(int _packNum, int _levelNum, ITileListener _listener, bool isDaily = false)
    {
        Debugger.Assert(_packNum >= 0);
        Debugger.Assert(_levelNum >= 0);

        this.packNum = _packNum;
        this.levelNum = _levelNum;
        // A level loaded this way starts with three stars, and CheckMileStone can lower this to
        // two and then one.
        this.brightStarCount = 3;

        Data.Level level = new Data.Level();
        if (isDaily)
        {
            level = Data.Root.Data.dailyPacks[_packNum].levels[_levelNum];
            author = Data.Root.Data.dailyPacks[_packNum].levels[_levelNum].author;
        }
        else
        {
            level = Data.Root.Data.packages[_packNum].levels[_levelNum];
            author = Data.Root.Data.packages[_packNum].levels[_levelNum].author;
        }

        if (string.IsNullOrEmpty(author))
        {
            author = "unknown";
        }

        isTimeMileStonePassed = false;
        hasItemUsed = false;

        if (tilePool.Count > 0)
        {
            tilePool.Clear();
        }

        tilePool.AddRange(bambooTiles);
        tilePool.AddRange(numberTiles);
        tilePool.AddRange(circleTiles);
        tilePool.AddRange(directionTiles);
        tilePool.AddRange(dragonTiles);
        tilePool.AddRange(elementsTiles);

        string[] tileData = level.tiles;

        tiles = GetTileFromData(tileData, _listener);
        totalTileCount = tiles.Count;

        // A time of 0 in the data means no milestone was set, so one is derived from the tile
        // count.
        if (level.time == 0)
        {
            this.timeMileStone = GetLevelMileStone(this.totalTileCount);
        }
        else
        {
            this.timeMileStone = level.time;
        }
    }

    public Level(Data.Level lv, ITileListener _listener)
    {
        Debugger.Assert(lv != null);

        // Resumes a saved game: pack, star count and elapsed play time come from the saved record
        // rather than from lv.
        int playTime = Data.Root.Data.gameData.record.savedPlayTime;
        packNum = Data.Root.Data.gameData.record.savedPackIndex;
        levelNum = lv.index;
        this.brightStarCount = Data.Root.Data.gameData.record.savedStarCount;

        hasItemUsed = false;

        if (tilePool.Count > 0)
        {
            tilePool.Clear();
        }

        tilePool.AddRange(bambooTiles);
        tilePool.AddRange(numberTiles);
        tilePool.AddRange(circleTiles);
        tilePool.AddRange(directionTiles);
        tilePool.AddRange(dragonTiles);
        tilePool.AddRange(elementsTiles);

        string[] tileData = lv.tiles;

        tiles = GetTileFromData(tileData, _listener);
        totalTileCount = tiles.Count;

        if (lv.time == 0)
        {
            this.timeMileStone = GetLevelMileStone(this.totalTileCount);
        }
        else
        {
            this.timeMileStone = lv.time;
        }

        // Restores the milestone flag so the first branch of CheckMileStone does not fire again
        // for a time already passed. For example, a milestone of 100 with 130 saved gives true.
        isTimeMileStonePassed = playTime > this.timeMileStone;
    }

    /// <summary>
    /// Turns each entry into a Tile and raises topLayerIndex to the highest layer seen. An entry
    /// holds four two-digit fields: image index, x, y and layer. For example, "05120302" becomes
    /// image 5 at point (12, 3) on layer 2. Int32.Parse throws on non-digits, and Substring throws
    /// on strings shorter than eight characters.
    /// </summary>
    private List<Tile> GetTileFromData(string[] _data, ITileListener _listener)
    {
        List<Tile> tileSet = new List<Tile>();

        int hiddenCount = 0;
        Tile newTile = null;
        foreach (string tileInfo in _data)
        {
            newTile = new Tile();

            int imgIndex = Int32.Parse(tileInfo.Substring(0, 2));
            if (imgIndex == 0)
            {
                hiddenCount++;
            }

            int posX = Int32.Parse(tileInfo.Substring(2, 2));
            int posY = Int32.Parse(tileInfo.Substring(4, 2));
            int posZ = Int32.Parse(tileInfo.Substring(6, 2));

            newTile.Init(imgIndex, new Point(posX, posY), posZ, _listener);
            tileSet.Add(newTile);

            if (topLayerIndex < posZ)
            {
                topLayerIndex = posZ;
            }
        }

        // Hidden tiles are filled in pairs, so their count has to be even.
        Debugger.Assert((hiddenCount % 2) == 0);

        if (hiddenCount > 0)
        {
            List<Tile> shuffleTiles = GenerateRandomTileSet(tileSet, this.tilePool, hiddenCount);

            // Each hidden tile takes the image chosen for its copy. The copies keep Ground and
            // LayerIndex, and GetTileWithPos is given exactly those two values. Tiles with a fixed
            // image keep it.
            foreach (Tile tile in tileSet)
            {
                if (tile.ImageIndex == 0)
                {
                    Tile shuffleTile = TileUtil.GetTileWithPos(shuffleTiles, tile.LayerIndex, tile.Ground);
                    Debugger.Assert(shuffleTile != null);
                    tile.Init(shuffleTile.ImageIndex, tile.Ground, tile.LayerIndex, _listener);
                }
            }

            return tileSet;
        }
        else
        {
            return tileSet;
        }
    }

    /// <summary>
    /// The count never goes below 1: at 1 nothing happens, not even the callback. With fromItem
    /// true the count stays the same and only the callback runs.
    /// </summary>
    public void UseBrightStar(bool fromItem = false)
    {
        if (this.brightStarCount > 1)
        {
            if (!fromItem)
            {
                this.brightStarCount--;
            }

            if (onStarCountChanged != null)
            {
                onStarCountChanged(this.brightStarCount);
            }
        }
    }

    /// <summary>
    /// Uses two thresholds. Above the milestone and up to 1.2 times it, three stars drop to two; at
    /// 1.2 times or more, two stars drop to one. With a milestone of 100, play time 110 leaves 2
    /// stars and 125 leaves 1. The first branch needs exactly 3 stars and the flag unset.
    /// </summary>
    public void CheckMileStone(float playTime)
    {
        if (isTimeMileStonePassed == false && playTime > this.TimeMileStone && playTime <= this.TimeMileStone * 1.2f
            && this.BrightStarCount == 3)
        {
            isTimeMileStonePassed = true;
            UseBrightStar();
        }
        else if (playTime >= this.TimeMileStone * 1.2f && this.BrightStarCount == 2)
        {
            isTimeMileStonePassed = true;
            UseBrightStar();
        }
    }

    public List<Tile> GetTilesWithLayerIndex(int index)
    {
        return tiles.FindAll(t => t.LayerIndex == index);
    }

    /// <summary>
    /// Truncates fractions. For example, 20 tiles give 30, 40 tiles give 2.5*40-45 = 55, and 144
    /// tiles give 2.5*144-50 = 310.
    /// </summary>
    private int GetLevelMileStone(int tileCount)
    {
        if (tileCount < 30)
        {
            return 30;
        }
        else if (tileCount >= 30 && tileCount < 80)
        {
            return (int)(2.5f * tileCount - 45);
        }
        else
        {
            return (int)(2.5f * tileCount - 50);
        }
    }

    /// <summary>
    /// Assigns images to hidden tiles by playing the board through on copies. Each round takes two
    /// currently matchable copies, gives them one image (or two from the same season or flower
    /// group), marks them matched and recomputes matchability. The pairs therefore follow an order
    /// in which each pair was matchable once the earlier pairs were gone.
    /// </summary>
    private List<Tile> GenerateRandomTileSet(List<Tile> _tiles, List<int> _tilePool, int randomCount)
    {
        List<Tile> tempList = new List<Tile>();
        System.Random rnd = new System.Random();

        foreach (Tile tile in _tiles)
        {
            if (tile.State != Tile.TileState.MATCHED && tile.ImageIndex == 0)
            {
                Tile copy = new Tile();
                // Copies get a null listener and are the only tiles shuffled and marked matched
                // here. The tiles in _tiles keep their state.
                copy.Init(tile.ImageIndex, tile.Ground, tile.LayerIndex, null);
                tempList.Add(copy);
            }
        }

        foreach (Tile tile in tempList)
        {
            tile.SetMatchable(TileUtil.IsTileMatchable(tempList, tile));
        }

        List<int> randomIndices = GetRandomTileIndices(_tilePool, randomCount);
        List<Tile> matchables = tempList.FindAll(t => t.State == Tile.TileState.MATCHABLE);
        List<Tile> matchableBelowTiles = null;
        List<Tile> samePosTiles = null;
        List<int> sampleIndices = null;

        int assignIndex = 0;

        do
        {
            // Matchable copies with tiles beneath them are checked first, so covering tiles get
            // paired before the rest.
            matchableBelowTiles = matchables.FindAll(t => TileUtil.HasBelowTiles(tempList, t));

            Tile first = null;
            Tile second = null;

            if (matchableBelowTiles.Count > 0)
            {
                // With one covering candidate, its partner is the first other matchable copy in
                // list order.
                if (matchableBelowTiles.Count == 1)
                {
                    first = matchableBelowTiles[0];
                    second = matchables.Find(t => t != first);
                }
                else
                {
                    // With several candidates, the highest layer among them is used. If two or
                    // more sit there, two are picked at random. Otherwise the single one is paired
                    // with a candidate from the next lower layer that has any. One candidate
                    // always remains after the removal, and all of them lie below the highest
                    // layer.
                    int highest = matchableBelowTiles.Max(t => t.LayerIndex);
                    samePosTiles = matchableBelowTiles.FindAll(t => t.LayerIndex == highest);

                    if (samePosTiles.Count >= 2)
                    {
                        sampleIndices = Enumerable.Range(0, samePosTiles.Count).OrderBy(x => rnd.Next()).Take(2).ToList();
                        first = samePosTiles[sampleIndices[0]];
                        second = samePosTiles[sampleIndices[1]];
                    }
                    else
                    {
                        first = samePosTiles[0];
                        matchableBelowTiles.Remove(first);

                        for (int i = highest - 1; i >= 0; i--)
                        {
                            samePosTiles = matchableBelowTiles.FindAll(t => t.LayerIndex == i);
                            if (samePosTiles.Count > 0)
                            {
                                break;
                            }
                        }

                        second = samePosTiles[0];
                    }
                }
            }
            else
            {
                // With no covering tiles, two random matchable copies are taken, which needs at
                // least two of them.
                sampleIndices = Enumerable.Range(0, matchables.Count).OrderBy(x => rnd.Next()).Take(2).ToList();
                first = matchables[sampleIndices[0]];
                second = matchables[sampleIndices[1]];
            }

            Debugger.Assert(first != second);
            Debugger.Assert(first != null);
            Debugger.Assert(second != null);

            // Both tiles take the same image unless it is a season or flower index. In that case
            // the second tile gets a random member of the same group, so a season index pairs with
            // any season index.
            int firstIndex = randomIndices[assignIndex];
            int secondIndex = randomIndices[assignIndex];

            if (IsSpecialIndex(firstIndex))
            {
                secondIndex = seasonTiles.Contains(randomIndices[assignIndex])
                    ? seasonTiles[UnityEngine.Random.Range(0, seasonTiles.Count)]
                    : flowerTiles[UnityEngine.Random.Range(0, flowerTiles.Count)];
            }

            first.Shuffle(firstIndex);
            second.Shuffle(secondIndex);
            first.Matched();
            second.Matched();

            assignIndex++;

            // Matchability is recomputed after each pair. The loop ends when no unmatched copy is
            // matchable and uses one entry of randomIndices per round.
            matchables.Clear();
            foreach (Tile tile in tempList)
            {
                if (tile.State != Tile.TileState.MATCHED)
                {
                    tile.SetMatchable(TileUtil.IsTileMatchable(tempList, tile));

                    if (tile.State == Tile.TileState.MATCHABLE)
                    {
                        matchables.Add(tile);
                    }
                }
            }

            // A single matchable copy could never be paired.
            Debugger.Assert(matchables.Count != 1, "Level.GenerateRandomTileSet - matchable count is 1");

        } while (matchables.Count > 0);

        return tempList;
    }

    /// <summary>
    /// Returns randomCount / 2 image indexes, one per pair. Extra pairs are 2% of randomCount,
    /// truncated. Once TotalClearedCount reaches 10 there is at least one, and before that none.
    /// The rest come from whole rounds of the pool plus distinct random picks. For example, 144
    /// hidden tiles after 10 clears give 72 pairs: 2 extras and 70 regular pairs, which are one
    /// full round of the 40-entry pool plus 30 distinct values.
    /// </summary>
    private List<int> GetRandomTileIndices(List<int> _tilePool, int randomCount)
    {
        List<int> randomIndices = new List<int>();

        int extraTileCount = (int)(randomCount * 0.02f);
        if (Data.Root.Data.TotalClearedCount >= 10)
        {
            extraTileCount = extraTileCount < 1 ? 1 : extraTileCount;
        }
        else
        {
            extraTileCount = 0;
        }

        int count = randomCount / 2 - extraTileCount;
        int roundCount = count / _tilePool.Count;
        int lastRound = count % _tilePool.Count;
        for (int i = 0; i < roundCount; i++)
        {
            randomIndices.AddRange(_tilePool);
        }

        int randomIndex = 0;
        int lastRoundSelected = 0;
        
        List<int> lastRoundTiles = new List<int>();

        List<int> candidates = new List<int>();
        candidates.AddRange(_tilePool);
        // Each chosen value is filtered out of candidates, so no value repeats within this partial
        // round.
        while (lastRoundSelected < lastRound)
        {
            randomIndex = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            if (lastRoundTiles.Contains(randomIndex) == false)
            {
                lastRoundTiles.Add(randomIndex);
                lastRoundSelected++;
                candidates = candidates.FindAll(idx => !lastRoundTiles.Contains(idx));
            }
        }

        randomIndices.AddRange(lastRoundTiles);

        // Extras alternate between a random season index and a random flower index, starting with
        // either group at random.
        int specialToggle = UnityEngine.Random.Range(0, 2);
        for (int i = 0; i < extraTileCount; i++)
        {
            randomIndex = specialToggle % 2 != 0
                ? seasonTiles[UnityEngine.Random.Range(0, seasonTiles.Count)]
                : flowerTiles[UnityEngine.Random.Range(0, flowerTiles.Count)];

            randomIndices.Add(randomIndex);
            specialToggle++;
        }

        Debugger.Assert(randomIndices.Count == randomCount / 2, string.Format("{0}-{1} : RandomCount({2}) != TileCount({3})", packNum, levelNum, randomCount / 2, randomIndices.Count));

        // Fisher–Yates shuffle. Range(int, int) excludes its upper bound, so rndIdx runs from
        // index to the last slot.
        for (int index = 0; index < randomIndices.Count; index++)
        {
            int temp = randomIndices[index];
            int rndIdx = UnityEngine.Random.Range(index, randomIndices.Count);
            randomIndices[index] = randomIndices[rndIdx];
            randomIndices[rndIdx] = temp;
        }

        return randomIndices;
    }

    /// <summary>
    /// Marks indexes whose pairs may use two different images from the same group.
    /// </summary>
    private bool IsSpecialIndex(int index)
    {
        if (seasonTiles.Contains(index)) { return true; }
        if (flowerTiles.Contains(index)) { return true; }
        return false;
    }

}
