namespace Game
{
    /// <summary>
    /// What ILog.ToThreadSafe returns: each call takes a lock and then writes into the wrapped log,
    /// so threads never write into it at the same time.
    /// </summary>
    public class ThreadSafeLog : ILog
    {
        private ILog mLog;

        public ThreadSafeLog(ILog log)
        {
            mLog = log;
        }

        public eLogFlushLevel flushLevel
        {
            get { lock (mLog) { return mLog.flushLevel; } }
            set { lock (mLog) { mLog.flushLevel = value; } }
        }

        public void Log(string format, params object[] objs)
        {
            lock (mLog)
            {
                mLog.Log(format, objs);
            }
        }

        public void LogDebug(string format, params object[] objs)
        {
            lock (mLog)
            {
                mLog.LogDebug(format, objs);
            }
        }

        public void LogWarning(string format, params object[] objs)
        {
            lock (mLog)
            {
                mLog.LogWarning(format, objs);
            }
        }

        public void LogError(string format, params object[] objs)
        {
            lock (mLog)
            {
                mLog.LogError(format, objs);
            }
        }

        public ILog ToThreadSafe()
        {
            return this;
        }

        public void Close()
        {
            lock (mLog)
            {
                mLog.Close();
            }
        }
    }
}
