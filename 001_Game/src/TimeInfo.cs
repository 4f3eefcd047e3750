using System;

namespace Game
{
    /// <summary>
    /// One sample of the clock, filled by TimeBaseMgr.makeTimeInfo. The numbers count from
    /// TimeBaseMgr.cStartTime: seconds as int, long and double, and ticks in milliseconds.
    /// </summary>
    public class TimeInfo
    {
        public DateTime Now;
        public int second;
        public long secondL;
        public double secondD;
        public long ticks;
    }
}
