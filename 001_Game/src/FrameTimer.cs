using System;

namespace Game
{
    /// <summary>
    /// The span of one frame, filled by TimeBaseMgr.makeFrameTime: t is the previous sample, the
    /// rest is the time from it to the new one (whole milliseconds in lElapse and iElapse, seconds
    /// in deltaTime).
    /// </summary>
    public class FrameTimer
    {
        public TimeInfo t;
        public TimeSpan Elapse;
        public long lElapse;
        public int iElapse;
        public float deltaTime;
    }
}
