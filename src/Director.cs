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
        System.Diagnostics.Stopwatch boot = System.Diagnostics.Stopwatch.StartNew();
        DontDestroyOnLoad(gameObject);

        BMPlatform.Init();
        DataContainer<Data.Root>.Load();
        BMSound.Instance.Initialize();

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

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene.Escape();
        }
    }
}
