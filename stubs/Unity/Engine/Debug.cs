// Engine stand-in: UnityEngine.Debug (log lines to standard output; Draw* draw nothing).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null"));

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Error: ", exception);
        public static void LogException(Exception exception, Object context) => Write("Error: ", exception);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));

        // No renderer: the debug lines are not drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
