using System.Collections.Generic;

/// <summary>
/// Board rules that need the whole tile list. Matched tiles never block or cover.
/// </summary>
public static class TileUtil
{
    /// <summary>
    /// A tile is free when nothing on the next layer covers it and its left or its right side on
    /// its own layer is open.
    /// </summary>
    public static bool IsTileMatchable(List<Tile> tiles, Tile tile)
    {
        int x = tile.Ground.x;
        int y = tile.Ground.y;
        Point[] bounds = tile.Bounds;

        bool isLeftBlocked = false;
        bool isRightBlocked = false;

        foreach (Tile other in tiles)
        {
            if (other == tile || other.State == Tile.TileState.MATCHED)
            {
                continue;
            }

            if (other.LayerIndex == tile.LayerIndex + 1)
            {
                foreach (Point pt in bounds)
                {
                    if (other.ContainPoint(pt))
                    {
                        return false;
                    }
                }
            }
            else if (other.LayerIndex == tile.LayerIndex)
            {
                if (other.ContainPoint(new Point(x - 1, y)) || other.ContainPoint(new Point(x - 1, y + 1)))
                {
                    isLeftBlocked = true;
                }
                if (other.ContainPoint(new Point(x + 2, y)) || other.ContainPoint(new Point(x + 2, y + 1)))
                {
                    isRightBlocked = true;
                }
            }
        }

        return !isLeftBlocked || !isRightBlocked;
    }

    /// <summary>
    /// True when an unmatched tile on a lower layer lies under any point of the tile.
    /// </summary>
    public static bool HasBelowTiles(List<Tile> tiles, Tile tile)
    {
        Point[] bounds = tile.Bounds;

        foreach (Tile other in tiles)
        {
            if (other.LayerIndex >= tile.LayerIndex || other.State == Tile.TileState.MATCHED)
            {
                continue;
            }

            foreach (Point pt in bounds)
            {
                if (other.ContainPoint(pt))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static Tile GetTileWithPos(List<Tile> tiles, int layerIndex, Point ground)
    {
        return tiles.Find(t => t.LayerIndex == layerIndex && t.Ground == ground);
    }
}
