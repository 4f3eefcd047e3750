/*
 * Gives static logging delegates for two loggers: MyLog draws on a logger fetched by name on first
 * use, and SafeLog on one fetched the same way and passed through ToThreadSafe. Each delegate
 * property builds its delegate from the current _log the first time it is read, then caches it. So
 * _log must be assigned before the first read if another logger is wanted. Any delegate property
 * can also be assigned to reroute just that one level.
 */
namespace Game
{
    /// <summary>
    /// 不使用缓冲队列,线程不安全
    /// </summary>
    public struct MyLog
    {
        private static LogDelegate _LogDebug;
        private static LogDelegate _Log;
        private static LogDelegate _LogWarning;
        private static LogDelegate _LogError;

        /// <summary>
        /// Stays null until _log is first read or assigned; the getter then fills it from
        /// Logger.Get with the name "Mylog".
        /// </summary>
        private static ILog mLog = null;
        public static ILog _log {
            get
            {
                if (mLog == null)
                {
                    mLog = Logger.Get("Mylog");
                }
                return mLog;
            }
            set
            {
                mLog = value;
            }
        }


        /// <summary>
        /// The delegate binds to the ILog instance present when it is created, so assigning _log
        /// later leaves an already cached delegate on the old logger; assigning null here makes the
        /// next read rebuild it from the current _log.
        /// </summary>
        public static LogDelegate LogDebug
        {
            get
            {
                if (_LogDebug == null)
                    _LogDebug = new LogDelegate(_log.LogDebug);
                return _LogDebug;
            }
            set
            {
                _LogDebug = value;
            }
        }

        public static LogDelegate Log
        {
            get
            {
                if (_Log == null)
                    _Log = new LogDelegate(_log.Log);
                return _Log;
            }
            set
            {
                _Log = value;
            }
        }

        public static LogDelegate LogWarning
        {
            get
            {
                if (_LogWarning == null)
                    _LogWarning = new LogDelegate(_log.LogWarning);
                return _LogWarning;
            }
            set
            {
                _LogWarning = value;
            }
        }

        public static LogDelegate LogError
        {
            get
            {
                if (_LogError == null)
                    _LogError = new LogDelegate(_log.LogError);
                return _LogError;
            }
            set
            {
                _LogError = value;
            }
        }    

    }




    /// <summary>
    /// 使用缓冲队列,线程安全
    /// </summary>
    public struct SafeLog
    {
        private static LogDelegate _LogDebug;
        private static LogDelegate _Log;
        private static LogDelegate _LogWarning;
        private static LogDelegate _LogError;

        /// <summary>
        /// Filled on first read with the "SafeLog" logger passed through ToThreadSafe; a value
        /// assigned to _log is stored as given, with no ToThreadSafe call.
        /// </summary>
        private static ILog mLog = null;
        public static ILog _log
        {
            get
            {
                if (mLog == null)
                {
                    mLog = Logger.Get("SafeLog").ToThreadSafe();
                }
                return mLog;
            }
            set
            {
                mLog = value;
            }
        }


        /// <summary>
        /// Shares no cache with MyLog: each struct keeps its own static fields, so rerouting
        /// MyLog.LogDebug leaves SafeLog.LogDebug unchanged.
        /// </summary>
        public static LogDelegate LogDebug
        {
            get
            {
                if (_LogDebug == null)
                    _LogDebug = new LogDelegate(_log.LogDebug);
                return _LogDebug;
            }
            set
            {
                _LogDebug = value;
            }
        }

        public static LogDelegate Log
        {
            get
            {
                if (_Log == null)
                    _Log = new LogDelegate(_log.Log);
                return _Log;
            }
            set
            {
                _Log = value;
            }
        }

        public static LogDelegate LogWarning
        {
            get
            {
                if (_LogWarning == null)
                    _LogWarning = new LogDelegate(_log.LogWarning);
                return _LogWarning;
            }
            set
            {
                _LogWarning = value;
            }
        }

        /// <summary>
        /// As with the other properties, reading this before _log is assigned fixes the error
        /// delegate to the default thread-safe logger.
        /// </summary>
        public static LogDelegate LogError
        {
            get
            {
                if (_LogError == null)
                    _LogError = new LogDelegate(_log.LogError);
                return _LogError;
            }
            set
            {
                _LogError = value;
            }
        }
    }
}
