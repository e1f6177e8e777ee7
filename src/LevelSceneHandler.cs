using UnityEngine;

/// <summary>
/// The levels of a package, opened with object[] { pack, lastLevel } (the play scene comes back
/// with null and the same pack is shown): one object a level, named Level and its number as
/// shown, with its stars and a lock while it is not open. A tap on an open level plays it; over a
/// saved game BoardContinuePopup asks first.
/// </summary>
public class LevelSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private GameObject list;
    [SerializeField]
    private CoinUIControl coinUI;
    /// <summary>
    /// The part shown while ads are on.
    /// </summary>
    [SerializeField]
    private GameObject adUI;

    private static int pack;
    private static int lastLevel;

    public void OnEnterScene(object param)
    {
        if (param != null)
        {
            object[] data = (object[])param;
            pack = (int)data[0];
            lastLevel = (int)data[1];
        }

        if (!BMSoundHelper.IsPlaying("bgm_main"))
        {
            BMSoundHelper.PlayBGM("bgm_main", 0);
        }

        Data.Level[] levels = DataContainer<Data.Root>.Data.packages[pack].levels;
        for (int i = 0; i < levels.Length; i++)
        {
            GameObject row = new GameObject("Level" + (i + 1));
            row.transform.SetParent(list.transform, false);
            row.AddComponent<tk2dUIItem>().OnClickUIItem += OnClickLevel;
            GameObject stars = new GameObject("stars");
            stars.transform.SetParent(row.transform, false);
            stars.AddComponent<tk2dTextMesh>().text = levels[i].record.earnedStar.ToString();
            GameObject locked = new GameObject("lock");
            locked.transform.SetParent(row.transform, false);
            locked.SetActive(!levels[i].record.isOpened);
        }
        PriveLio.GameObjectExt.AddButton(coinUI.gameObject, "OnClickShop");
        RefreshCoinUI();
    }

    public void OnLeaveScene()
    {
    }

    public void RefreshCoinUI()
    {
        coinUI.InvalidateCoinCount();
    }

    public void SwitchUIWithAd(bool isAdOn)
    {
        adUI.SetActive(isAdOn);
    }

    private void OnClickLevel(tk2dUIItem item)
    {
        int level = int.Parse(item.name.Substring("Level".Length)) - 1;
        if (!DataContainer<Data.Root>.Data.packages[pack].levels[level].record.isOpened)
        {
            return;
        }
        object board = new object[] { pack, level, false };

        Data.Level saved = DataContainer<Data.Root>.Data.gameData.record.savedLevel;
        if (saved != null)
        {
            Scene.ShowPopup("BoardContinuePopup", null, result =>
            {
                if ((string)result == "Continue")
                {
                    Scene.ChangeTo("PlayScene", saved);
                }
                else if ((string)result == "New")
                {
                    DataContainer<Data.Root>.Data.gameData.DeleteSavedGame();
                    Scene.ChangeTo("PlayScene", board);
                }
            });
            return;
        }

        Scene.ChangeTo("PlayScene", board);
    }

    private void OnClickDaily()
    {
        Scene.ChangeTo("DailyScene", new object[] { DailySceneHandler.PrevScene.LEVEL, pack, lastLevel });
    }

    private void OnEscape()
    {
        Scene.Back(null);
    }
}
