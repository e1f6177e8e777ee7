using UnityEngine;

/// <summary>
/// The game's start: loads the data, sets up sound from the saved settings, the ads, the quests and
/// the social platform, and opens the first scene; passes the back key on to the current scene and
/// the trip to the background on to the play reminder.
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

    /// <summary>
    /// Set when the daily board about to start needs a rewarded video (a past day not cleared).
    /// </summary>
    public static bool isDailyAd;

    private void Awake()
    {
        System.Diagnostics.Stopwatch boot = System.Diagnostics.Stopwatch.StartNew();
        DontDestroyOnLoad(gameObject);

        BMPlatform.Init();
        DataContainer<Data.Root>.Load();
        BMSound.Instance.Initialize();
        PriveLio.Promotion.AdManager.Initialize();

        Data.Setting setting = DataContainer<Data.Root>.Data.gameData.record.setting;
        BMSoundHelper.EnableBGM = setting.isMusicOn;
        BMSoundHelper.EnableSFX = setting.isSoundOn;

        CreateQuests();
        CreateSocialPlatform();

        Scene.ChangeTo("MainScene", null);
        // How long the start took, in milliseconds, for the remote-control tool.
        PlayerPrefs.SetFloat("boottime", (float)boot.Elapsed.TotalMilliseconds);
    }

    /// <summary>
    /// Going to the background sets the play reminder; coming back takes it away.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            MahjongAlarm.Register();
        }
        else
        {
            MahjongAlarm.Unregister();
        }
    }

    /// <summary>
    /// Every quest class of the game becomes a component under the QuestManager, which it joins
    /// when enabled.
    /// </summary>
    private void CreateQuests()
    {
        PriveLio.Quest.QuestManager manager = new GameObject("QuestManager").AddComponent<PriveLio.Quest.QuestManager>();
        manager.transform.parent = transform;
        manager.ResetQuest();
        foreach (System.Type type in typeof(MahjongQuest).Assembly.GetTypes())
        {
            if (type.IsSubclassOf(typeof(MahjongQuest)) && !type.IsAbstract)
            {
                manager.questObj.AddComponent(type);
            }
        }
    }

    /// <summary>
    /// The social platform as the first scene holds it, with Google Play Games chosen; it signs in
    /// silently when the last sign-in succeeded.
    /// </summary>
    private void CreateSocialPlatform()
    {
        GameObject go = new GameObject("SocialPlatformContext");
        go.SetActive(false);
        go.transform.parent = transform;
        go.AddComponent<SocialPlatformContext>().platform = SocialPlatformContext.PlatformID.GooglePlayGames;
        go.SetActive(true);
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
