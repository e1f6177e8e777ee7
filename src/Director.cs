using UnityEngine;

/// <summary>
/// The game's start: loads the data and opens the first scene; passes the back key on to the
/// current scene.
/// </summary>
public class Director : MonoBehaviour
{
    /// <summary>
    /// The factor a watched video multiplies a clear's coins by.
    /// </summary>
    public const int GAIN_REWARD_FACTOR = 2;

    /// <summary>
    /// Set once the rate prompt has been offered in this run, so it is offered once a run.
    /// </summary>
    public static bool isRatePopupOpened;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        BMPlatform.Init();
        DataContainer<Data.Root>.Load();
        BMSound.Instance.Initialize();
        PriveLio.Promotion.AdManager.Initialize();

        Scene.ChangeTo("MainScene", null);
    }

    /// <summary>
    /// Opens the packages the wallet holds as bought (an item "&lt;name&gt;_package").
    /// </summary>
    public static void SetupPackages()
    {
        foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
        {
            if (!package.record.isOpened && PriveLio.Wallet.GetItemCount(package.name + "_package") > 0)
            {
                package.record.isOpened = true;
                package.SaveContext();
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene.Escape();
        }
    }
}
