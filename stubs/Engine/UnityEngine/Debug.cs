// Stand-in for the Unity engine's Debug, Application, SystemInfo and Screen.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always false here, whereas Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        static void Write(LogType type, string message, string stackTrace)
        {
            Console.Error.WriteLine(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.Report(message, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", "");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        [ThreadStatic] static bool s_Reporting;

        // Like the engine: handlers hear the main thread's messages only, and not their own.
        internal static void Report(string condition, string stackTrace, LogType type)
        {
            if (s_Reporting || Thread.CurrentThread.ManagedThreadId != EngineLoop.s_MainThreadId) return;
            s_Reporting = true;
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            finally { s_Reporting = false; }
        }

        public static string identifier => "com.garmerel.balls";
        public static string persistentDataPath { get { var p = Path.Combine(AppContext.BaseDirectory, "PersistentData"); Directory.CreateDirectory(p); return p; } }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only logs the address, whereas Unity opens it in the default browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => EngineLoop.s_Quit = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel => RuntimeInformation.OSDescription;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, whereas Unity reports the current window or display size in pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
