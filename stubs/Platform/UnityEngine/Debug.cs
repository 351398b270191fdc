// Stand-in for Unity's Debug: writes to the console while unityLogger.logEnabled is on.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity logs the level as a type; here it is a text prefix.
    /// </summary>
    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        private static void Write(string level, object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine(level + message);
            }
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }
}
