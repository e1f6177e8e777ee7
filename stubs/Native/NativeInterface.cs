// Stand-in for the device's native interface (outside code): no music player runs, the bundle version is the application's.
public static class NativeInterface
{
    /// <summary>Whether the device's own music player is playing; a test may set it.</summary>
    public static bool MusicPlaying;

    public static bool IsMusicPlaying() => MusicPlaying;

    public static string GetBundleVersion() => UnityEngine.Application.version;
}
