/// <summary>
/// The game's way to its sounds: effects and music by clip name, played through BMSound.
/// EnableSFX and EnableBGM are the player's sound and music switches: while one is off, nothing
/// of its kind starts.
/// </summary>
public static class BMSoundHelper
{
    public static bool EnableBGM { get; set; } = true;

    public static bool EnableSFX { get; set; } = true;

    public static void Play(string clipName, bool loop = false, float pitch = 1f)
    {
        if (EnableSFX)
        {
            BMSound.Instance.Play(clipName, 1f, loop, pitch);
        }
    }

    public static void PlayBGM(string clipName, int channel = 0, bool loop = true, bool useFade = true)
    {
        if (EnableBGM)
        {
            BMSound.Instance.PlayBGM(clipName, 1f, channel, loop, useFade);
        }
    }

    public static void StopBGM(int channel = 0, bool fadeOut = true, float fadeSeconds = 0.5f)
    {
        BMSound.Instance.StopBGM(channel, fadeOut, fadeSeconds);
    }

    public static bool IsPlaying(string clipName)
    {
        return BMSound.Instance.IsPlaying(clipName);
    }
}
