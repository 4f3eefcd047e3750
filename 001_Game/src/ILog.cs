namespace Game
{
    /// <summary>
    /// A named log. A message is written when its level (error, warning, log, debug) is within
    /// flushLevel; with no params the format string is written as it is.
    /// </summary>
    public interface ILog
    {
        eLogFlushLevel flushLevel { get; set; }

        void Log(string format, params object[] objs);

        void LogDebug(string format, params object[] objs);

        void LogWarning(string format, params object[] objs);

        void LogError(string format, params object[] objs);

        /// <summary>
        /// A log that may be written from any thread and writes into this one.
        /// </summary>
        ILog ToThreadSafe();

        /// <summary>
        /// Ends the log; later messages are dropped. Logger.Stop calls it.
        /// </summary>
        void Close();
    }
}
