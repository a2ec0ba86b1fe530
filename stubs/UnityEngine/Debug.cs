// Stand-in for UnityEngine.Debug: writes to standard output and keeps each line for the host to read.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// In Unity, isDebugBuild is fixed by the build type; here, Engine.SetDebugBuild and
        /// Engine.Reset change it at any time.
        /// </summary>
        internal static bool debugBuild = true;

        public static bool isDebugBuild
        {
            get { return debugBuild; }
        }

        public static void Log(object message)
        {
            Engine.Write("Log", Convert.ToString(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning", Convert.ToString(message));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Engine.Write("Error", Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            Engine.exceptions.Add(exception);
            Engine.Write("Exception", exception.ToString());
        }
    }
}
