// Stand-in for UnityEngine.Debug: the log goes to the console (stdout).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // A release build on a device.
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Write(null, message); }
        /// <summary>
        /// Context is ignored here; Unity's Console uses it to highlight that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(null, message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }
    }
}
