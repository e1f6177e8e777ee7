using UnityEngine;

/// <summary>
/// What the board reports to its view; tile positions are (x, y, layer).
/// </summary>
public interface IMahjongInterface
{
    void OnSetup(Mahjong mahjong);
    void OnMatchTile(Vector3 tile, Vector3 other);
    void OnGameOver(bool isWin);
    void OnUseHint(Vector3 tile, Vector3 other);
    void OnShuffle(Vector3 tile, int imgIndex);
    void OnStarCountChanged(int starCount);
    void OnChangeTileState(Vector3 tile, bool isMatchable);
}
