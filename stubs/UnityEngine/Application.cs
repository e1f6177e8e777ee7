// Stand-in for Unity's Application and its enums (engine, not rebuilt).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string persistent, data;

        /// <summary>
        /// Unity's persistentDataPath is read-only. Here a set value wins, then GAME_DATA_DIR, then
        /// a save folder beside the program, and the folder is created on each read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                var path = persistent ?? (string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "save") : env);
                Directory.CreateDirectory(path);
                return path;
            }
            set => persistent = value;
        }

        public static string dataPath
        {
            get => data ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            set => data = value;
        }

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.mahjong";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string lastOpenedURL { get; private set; }

        public static event Action quitting;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Unity's Quit ends the player. This one only sends OnApplicationQuit and raises quitting,
        /// and the program goes on.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            World.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
        }
    }
}
