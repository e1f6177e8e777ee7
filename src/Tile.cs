/// <summary>
/// One tile of a board: its face, where it lies, and whether it can be taken.
/// </summary>
public class Tile
{
    public enum TileState
    {
        MATCHABLE,
        UNMATCHABLE,
        MATCHED
    }

    public enum TileType
    {
        NORMAL,
        SEASON,
        FLOWER
    }

    int imageIndex;
    public int ImageIndex
    {
        get { return imageIndex; }
    }

    Point ground;
    public Point Ground
    {
        get { return ground; }
    }

    int layerIndex;
    public int LayerIndex
    {
        get { return layerIndex; }
    }

    TileState state;
    public TileState State
    {
        get { return state; }
    }

    TileType type;
    public TileType Type
    {
        get { return type; }
    }

    ITileListener listener;

    /// <summary>
    /// The four points the tile covers: two units each way from its ground point.
    /// </summary>
    public Point[] Bounds
    {
        get
        {
            return new Point[]
            {
                new Point(ground.x, ground.y),
                new Point(ground.x + 1, ground.y),
                new Point(ground.x, ground.y + 1),
                new Point(ground.x + 1, ground.y + 1)
            };
        }
    }

    public void Init(int image, Point ground, int layer, ITileListener listener)
    {
        this.imageIndex = image;
        this.type = GetTileType(image);
        this.ground = ground;
        this.layerIndex = layer;
        this.listener = listener;
        this.state = TileState.UNMATCHABLE;
    }

    public bool ContainPoint(Point pt)
    {
        return pt.x >= ground.x && pt.x <= ground.x + 1 && pt.y >= ground.y && pt.y <= ground.y + 1;
    }

    /// <summary>
    /// A matched tile keeps its state; the listener hears only real changes.
    /// </summary>
    public void SetMatchable(bool isMatchable)
    {
        if (state == TileState.MATCHED)
        {
            return;
        }

        TileState newState = isMatchable ? TileState.MATCHABLE : TileState.UNMATCHABLE;
        if (newState == state)
        {
            return;
        }

        state = newState;

        if (listener != null)
        {
            listener.OnChangeState(this, isMatchable);
        }
    }

    public void MatchTile(Tile other)
    {
        state = TileState.MATCHED;
        other.state = TileState.MATCHED;

        if (listener != null)
        {
            listener.OnMatchTile(this, other);
        }
    }

    /// <summary>
    /// Marks the tile matched without telling the listener.
    /// </summary>
    public void Matched()
    {
        state = TileState.MATCHED;
    }

    /// <summary>
    /// Puts a matched tile back on the board, blocked until the board works out its state again.
    /// </summary>
    public void Reset()
    {
        state = TileState.UNMATCHABLE;
    }

    public void Shuffle(int image)
    {
        imageIndex = image;
        type = GetTileType(image);

        if (listener != null)
        {
            listener.OnShuffle(this, image);
        }
    }

    /// <summary>
    /// Faces 35–38 are seasons and 39–42 flowers; each pairs with any face of its own group.
    /// </summary>
    private static TileType GetTileType(int image)
    {
        if (image >= 35 && image <= 38)
        {
            return TileType.SEASON;
        }
        if (image >= 39 && image <= 42)
        {
            return TileType.FLOWER;
        }

        return TileType.NORMAL;
    }
}
