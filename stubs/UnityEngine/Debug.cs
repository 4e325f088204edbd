// Stand-in for the Unity engine's UnityEngine.Debug (core module): log lines go to the console.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class Debug
    {
        /// <summary>
        /// This stub always gives true; in Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, string text)
        {
            lock (typeof(Debug))
            {
                switch (type)
                {
                    case LogType.Warning: Console.Out.WriteLine("Warning: " + text); break;
                    case LogType.Error:
                    case LogType.Assert: Console.Out.WriteLine("Error: " + text); break;
                    case LogType.Exception: Console.Out.WriteLine("Exception: " + text); break;
                    default: Console.Out.WriteLine(text); break;
                }
            }
            if (type != LogType.Log && type != LogType.Warning) EngineHost.ErrorCount++;
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        /// <summary>
        /// The context object is ignored here, while Unity uses it to link the message to that
        /// object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, Text(message)); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Text(message)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Text(message)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            EngineHost.Exceptions.Add(exception);
            Write(LogType.Exception, exception == null ? "Null" : exception.ToString());
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, Text(message));
        }
    }
}
