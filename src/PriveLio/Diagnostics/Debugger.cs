namespace PriveLio.Diagnostics
{
    /// <summary>
    /// Logging and checks that go to Unity's console. A failed assert logs an error and carries
    /// on, as in a Unity build.
    /// </summary>
    public static class Debugger
    {
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError("Assertion failed");
            }
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError("Assertion failed: " + message);
            }
        }

        public static void Log(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
