// A stand-in for the Unity engine, written for running this project's scripts off Unity: Debug writes to the console
// (standard error, so that standard output stays the host's) and raises Application.logMessageReceivedThreaded.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plain Log messages hand an empty stack trace to the log event, where Unity passes the
    /// caller's stack.
    /// </summary>
    public static class Debug
    {
        static readonly object sLock = new object();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, Format(format, args)); }

        static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string stack = type == LogType.Log ? "" : message is Exception ? ((Exception)message).StackTrace ?? "" : Environment.StackTrace;
            lock (sLock) Console.Error.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            try { Application.RaiseLog(text, stack, type); }
            catch (Exception e) { lock (sLock) Console.Error.WriteLine("[log handler] " + e); }
        }
    }
}
