using UnityEngine;

/// <summary>
/// The package list: one object a package, named by the package's name, with its display name,
/// its cleared levels and a lock while it is not open; a tap on an open package opens its levels
/// at the last level played.
/// </summary>
public class PackageSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private GameObject list;
    [SerializeField]
    private CoinUIControl coinUI;

    public void OnEnterScene(object param)
    {
        if (!BMSoundHelper.IsPlaying("bgm_main"))
        {
            BMSoundHelper.PlayBGM("bgm_main", 0);
        }
        UpdatePackageList();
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

    /// <summary>
    /// Shows each package as it now is (a bundle bought opens packages).
    /// </summary>
    public void UpdatePackageList()
    {
        foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
        {
            Transform row = list.transform.Find(package.name);
            if (row == null)
            {
                row = new GameObject(package.name).transform;
                row.SetParent(list.transform, false);
                row.gameObject.AddComponent<tk2dUIItem>().OnClickUIItem += OnClickPackage;
                foreach (string child in new[] { "display", "cleared" })
                {
                    GameObject text = new GameObject(child);
                    text.transform.SetParent(row, false);
                    text.AddComponent<tk2dTextMesh>();
                }
                new GameObject("lock").transform.SetParent(row, false);
            }
            row.Find("display").GetComponent<tk2dTextMesh>().text = package.display;
            row.Find("cleared").GetComponent<tk2dTextMesh>().text = package.ClearedLevelCount + "/" + package.levels.Length;
            row.Find("lock").gameObject.SetActive(!package.record.isOpened);
        }
    }

    private void OnClickPackage(tk2dUIItem item)
    {
        int pack = System.Array.FindIndex(DataContainer<Data.Root>.Data.packages, p => p.name == item.name);
        Data.Package package = DataContainer<Data.Root>.Data.packages[pack];
        if (package.record.isOpened)
        {
            Scene.ChangeTo("LevelScene", new object[] { pack, package.record.lastLevelIndex });
        }
    }

    private void OnEscape()
    {
        Scene.ChangeTo("MainScene", null);
    }
}
