/*
 * One-off timer driven by absolute seconds. It starts once the current second reaches m_BeginTime.
 * It fires intervals on a grid of m_LoopInterval seconds counted from m_BeginTime, and stops at
 * m_BeginTime + m_KeepTime unless the keep time is unlimited. On stop it clears its times and asks
 * its TimerMgr to destroy it.
 */
namespace Game.Period
{
    /// <summary>
    /// 一次性计时器
    /// </summary>
    public class Calculagraph : TimerBase
    {
        public long m_BeginTime = -1;   //开始时间（单位：秒）
        public long m_KeepTime = -1;    //持续时间（单位：秒）
        public long m_LoopInterval = -1;//循环间隔
        public bool m_IsLimitTime = true;   //是否限制时间
        protected long m_Last_Loop = -1;    //为了防止时间出现偏移，必须记录下来


        public Calculagraph(TimerMgr pMgr, int id)
            : base(pMgr, id)
        {

        }

        /// <summary>
        /// A negative _KeepTime means no end: m_KeepTime keeps its previous value and CanStop never
        /// fires. The method always returns true.
        /// </summary>
        public bool Create(long _begin, long _KeepTime, long _LoopInterval)
        {
            this.m_BeginTime = _begin;
            this.m_LoopInterval = _LoopInterval;
            if (_KeepTime < 0)
            {
                this.m_IsLimitTime = false;
            }
            else
            {
                
                this.m_IsLimitTime = true;
                this.m_KeepTime = _KeepTime;
            }
            return true;
        }
       
        public override bool CanStart(TimeInfo last, TimeInfo cur)
        {
            if (this.IsRunning())
                return false;
            // A tick whose cur is the same object as last is ignored.
            if (ReferenceEquals(cur, last))
                return false;

            if (cur.secondL >= m_BeginTime)
            {
                return true;
            }
            return false;
        }

        public override bool CanInterval(TimeInfo last, TimeInfo cur)
        {
            if (!this.IsRunning())
                return false;
            if (m_LoopInterval < 0)
                return false;

            // The comparison is strict: with interval 30 and last loop at 160, the first
            // qualifying second is 191.
            if (cur.secondL - m_Last_Loop > m_LoopInterval)
            {
                return true;
            }
            return false;
        }

        public override bool CanStop(TimeInfo last, TimeInfo cur)
        {
            if (!m_IsLimitTime)
                return false;

            var end_time = m_BeginTime + m_KeepTime;
            if (cur.secondL >= end_time)
            {
                return true;
            }
            return false;
        }

        protected override void OnStart(TimeInfo last, TimeInfo cur)
        {
            base.OnStart(last, cur);
            if (m_LoopInterval == 0)
            {
                MyLog.LogError("Error: m_LoopInterval==0");
                return;
            }
            // Snaps to the latest grid point at or before cur. Begin 100, interval 30 and cur 175
            // give 100 + 75 / 30 * 30 = 160, so a late start doesn't shift the grid. A zero
            // interval is logged and returns before the division.
            m_Last_Loop = m_BeginTime + (cur.secondL - m_BeginTime) / m_LoopInterval * m_LoopInterval;
        }

        protected override void OnInterval(TimeInfo last, TimeInfo cur)
        {
            base.OnInterval(last, cur);

            // Steps one interval from the previous grid point rather than jumping to cur. cur is
            // used only when no grid point was set.
            if (m_Last_Loop == -1)
                m_Last_Loop = cur.secondL;
            else
                m_Last_Loop += m_LoopInterval;
        }

        protected override void OnStop(TimeInfo last, TimeInfo cur)
        {
            base.OnStop(last, cur);

            m_BeginTime = -1;
            m_Last_Loop = -1;

            if (m_pMgr != null)
                m_pMgr.DistroyTimer(this);
        }

    }
}
