using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Hands out logs by name: the first Get of a name builds the log through LogCreater (or a
    /// console log while none is set) and later Gets return the same one, until Stop closes them.
    /// </summary>
    public static class Logger
    {
        public static Func<string, ILog> LogCreater;

        private static Dictionary<string, ILog> sLogs = new Dictionary<string, ILog>();

        public static ILog Get(string name)
        {
            lock (sLogs)
            {
                ILog log;
                if (!sLogs.TryGetValue(name, out log))
                {
                    if (LogCreater != null)
                        log = LogCreater(name);
                    else
                        log = new FileLog(null, false);
                    sLogs.Add(name, log);
                }
                return log;
            }
        }

        public static void Stop()
        {
            lock (sLogs)
            {
                foreach (ILog log in sLogs.Values)
                {
                    // The same lock that ThreadSafeLog takes, so no thread is writing meanwhile.
                    lock (log)
                    {
                        log.Close();
                    }
                }
                sLogs.Clear();
            }
        }
    }
}
