using System.Collections.Generic;

/// <summary>
/// The tiles of one layer of a board.
/// </summary>
public class TileLayer
{
    int index;
    public int Index
    {
        get { return index; }
    }

    List<Tile> tiles = new List<Tile>();
    public List<Tile> Tiles
    {
        get { return tiles; }
    }

    /// <summary>
    /// The tile whose ground point is (x, y), or null.
    /// </summary>
    public Tile this[int x, int y]
    {
        get { return tiles.Find(t => t.Ground.x == x && t.Ground.y == y); }
    }

    public void Init(int index, List<Tile> tiles)
    {
        this.index = index;
        this.tiles = tiles;
    }

    /// <summary>
    /// Puts every tile back on the board (unmatched and blocked); free states are worked out by
    /// the board.
    /// </summary>
    public void Reset()
    {
        foreach (Tile tile in tiles)
        {
            tile.Reset();
        }
    }

    public bool IsAllTileMatched()
    {
        return tiles.TrueForAll(t => t.State == Tile.TileState.MATCHED);
    }

    public List<Tile> GetMatchableTiles()
    {
        return tiles.FindAll(t => t.State == Tile.TileState.MATCHABLE);
    }
}
