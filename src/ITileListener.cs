/// <summary>
/// What a tile reports to the board that owns it.
/// </summary>
public interface ITileListener
{
    void OnMatchTile(Tile tile, Tile other);
    void OnShuffle(Tile tile, int imgIndex);
    void OnChangeState(Tile tile, bool isMatchable);
    void AutoZoom();
}
