// Stand-in for Unity's Debug log (engine, not rebuilt).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static event Action<string, string> Logged;

        static void Write(string type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine("[" + type + "] " + text);
            Logged?.Invoke(type, text);
        }

        public static void Log(object message) => Write("log", message);
        public static void Log(object message, Object context) => Write("log", message);
        public static void LogFormat(string format, params object[] args) => Write("log", string.Format(format, args));
        public static void LogWarning(object message) => Write("warning", message);
        public static void LogWarning(object message, Object context) => Write("warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("warning", string.Format(format, args));
        public static void LogError(object message) => Write("error", message);
        public static void LogError(object message, Object context) => Write("error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("error", string.Format(format, args));
        /// <summary>
        /// Logs only the exception's type name and message, without the stack trace Unity records.
        /// </summary>
        public static void LogException(Exception exception) => Write("error", exception.GetType().FullName + ": " + exception.Message);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// Written with the "error" type, while Unity logs failed asserts under its own Assert log
        /// type.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) Write("error", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("error", message); }
        public static void Break() { }
    }
}
