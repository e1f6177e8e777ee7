// Stand-in for Unity's Time, driven only by the host's frames (engine, not rebuilt).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, realD, levelD;

        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        /// <summary>
        /// Here this grows only by each frame's step in Advance. In Unity it follows the real
        /// clock, even partway through a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)realD;
        public static float timeSinceLevelLoad => (float)levelD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            levelD += deltaTime;
            unscaledD += dt;
            realD += dt;
        }

        internal static void LevelLoaded() => levelD = 0;

        internal static void Reset()
        {
            timeD = unscaledD = realD = levelD = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
