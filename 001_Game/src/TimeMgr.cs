/*
 * Makes TimeBaseMgr a process-wide clock. Each new instance becomes TimeMgr.singleton; a second
 * instance logs an error but still replaces the first. ClearSingleton resets the reference to
 * null.
 */
using Game;
using Game.Data;

namespace Game
{
    public class TimeMgr : TimeBaseMgr, ISingleton
    {
        public TimeMgr()
        {
            if (s_singleton != null)
            {
                MyLog.LogError("{0} repeat s_singleton error!", typeof(TimeMgr));
            }
            s_singleton = this;
        }

        public static TimeMgr singleton { get { return s_singleton; } }

        private static TimeMgr s_singleton = null;

        public virtual void ClearSingleton() { s_singleton = null; }

    }
}
