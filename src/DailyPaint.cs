using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The picture of one month in the daily scene, a piece a day: the piece of a cleared day is shown,
/// and the selected day's piece while it is selected. The art is blank.
/// </summary>
public class DailyPaint : MonoBehaviour
{
    private Data.DailyPack pack;
    private List<GameObject> pieces = new List<GameObject>();

    public void SetData(int page)
    {
        pack = DataContainer<Data.Root>.Data.dailyPacks[page];

        for (int i = pieces.Count; i < pack.levels.Length; i++)
        {
            GameObject piece = new GameObject("piece_" + (i + 1));
            piece.transform.SetParent(transform, false);
            pieces.Add(piece);
        }

        for (int i = 0; i < pack.levels.Length; i++)
        {
            UnselectPiece(i);
        }
    }

    public void SelectPiece(int index)
    {
        pieces[index].SetActive(true);
    }

    public void UnselectPiece(int index)
    {
        pieces[index].SetActive(pack.levels[index].record.clearCount > 0);
    }
}
