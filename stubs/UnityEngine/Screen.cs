// Stand-in for Unity's Screen and SystemInfo (engine, not rebuilt).
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Here the screen is always a fixed 720 by 1280. Unity reports the real screen size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 320f;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "00000000-0000-0000-0000-000000000000";
        public static string deviceModel => "Stand-in Device";
        public static string operatingSystem => "Android OS (stand-in)";
    }
}
