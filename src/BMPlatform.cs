using UnityEngine;

/// <summary>
/// Facts about this install: isFirstRun is true while the game runs for the first time.
/// </summary>
public static class BMPlatform
{
    public static bool isFirstRun;

    /// <summary>
    /// Called once at start: counts the launch; the first one records the install date
    /// (IncrementalUpdate reads it).
    /// </summary>
    public static void Init()
    {
        int launches = PlayerPrefs.GetInt("launchCount", 0);
        isFirstRun = launches == 0;
        if (isFirstRun)
        {
            PlayerPrefs.SetString("installed", System.DateTime.UtcNow.ToString());
        }
        PlayerPrefs.SetInt("launchCount", launches + 1);
        PlayerPrefs.Save();
    }
}
