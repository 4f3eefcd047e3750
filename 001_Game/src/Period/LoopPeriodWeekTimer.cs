/*
 * A timer that repeats every week. Create stores a point in the week, a keep time and a loop
 * interval, all in seconds. The Can* overrides decide when to start, fire an interval or stop, and
 * the matching On* overrides record the result in m_Start_Time and m_Last_Loop. Those two fields
 * carry state from one decision to the next: OnStart sets them, CanInterval and CanStop read them,
 * OnInterval advances m_Last_Loop, and OnStop resets both to -1.
 */
using System;

namespace Game.Period
{
    public class LoopPeriodWeekTimer : TimerBase
    {
        /// <summary>
        /// Day, hour, minute and second within the week at which each weekly run begins.
        /// </summary>
        protected t_week_point m_StartPointDesc;
        /// <summary>
        /// total time
        /// </summary>
        protected long m_KeepTime;
        /// <summary>
        /// loop interval
        /// <para> -1 表示无限</para>
        /// </summary>
        protected long m_LoopInterval;

        /// <summary>
        /// Begin time of the current run in seconds, or -1 while not started.
        /// </summary>
        protected long m_Start_Time;
        /// <summary>
        /// Time of the last interval tick in seconds, or -1 while not started.
        /// </summary>
        protected long m_Last_Loop;

        public LoopPeriodWeekTimer(TimerMgr pMgr, int id)
            :
            base(pMgr, id)
        {
            m_Start_Time = -1;
            m_KeepTime = -1;
            m_LoopInterval = -1;
            m_Last_Loop = -1;
        }

        public bool Create(t_week_point _start, long _KeepTime, long _LoopInterval)
        {
            m_StartPointDesc = _start;
            m_KeepTime = _KeepTime;
            m_LoopInterval = _LoopInterval;
            return true;
        }

        public long GetStartTime()
        {
            return m_Start_Time;
        }

        /// <summary>
        /// Second
        /// </summary>
        /// <returns></returns>
        public long GetKeepTime()
        {
            return m_KeepTime;
        }

        /// <summary>
        /// Second
        /// </summary>
        /// <returns></returns>
        public long GetLoopInterval()
        {
            return m_LoopInterval;
        }

        /// <summary>
        /// 计算本周应该开始的时间
        /// <para>_t 是当前时间</para>
        /// </summary>
        /// <param name="_t"></param>
        /// <returns> 秒</returns>
        public long CalculateBeginTime(TimeInfo _t)
        {
            // The weekday, hour, minute and second differences may be negative; TimeSpan
            // normalises them. For example, with a start of Monday 10:00:00 and now Wednesday
            // 11:30:00, the difference is 2 days, 1 hour and 30 minutes, which is 178200 s.
            // Subtracting that gives Monday 10:00 of this week, counted from Sunday. If now is
            // earlier in the week than the start point, the result lies in the future.
            TimeSpan diff = new TimeSpan((int)_t.Now.DayOfWeek - m_StartPointDesc.dayofweek,
                _t.Now.Hour-m_StartPointDesc.hour,
                _t.Now.Minute-m_StartPointDesc.min,
                _t.Now.Second-m_StartPointDesc.second);
            return _t.secondL - (long)diff.TotalSeconds;
        }

        #region TimerBase
        override public bool CanStart(TimeInfo last, TimeInfo cur)
        {
            if (IsRunning())
                return false;
            // Skips the case where no time has passed since the last check.
            if (cur.secondL == last.secondL)
                return false;
            long t = CalculateBeginTime(cur);
            // The window includes both ends. For example, with a keep time of 3600 it opens at the
            // start time and stays open through exactly one hour later.
            if (t <= cur.secondL && cur.secondL <= t + m_KeepTime)
                return true;
            return false;
        }

        /// <summary>
        /// induce if need call interval callback
        /// </summary>
        /// <param name="last"></param>
        /// <param name="cur"></param>
        /// <returns></returns>
        override public bool CanInterval(TimeInfo last, TimeInfo cur)
        {
            if (!IsRunning())
                return false;
            if (m_LoopInterval < 0)//loop for ever, we don't do interval callback 
                return false;
            // The comparison is strict, so with an interval of 60 and a last tick at 1000, the
            // next tick fires at 1061 or later.
            if (cur.secondL - m_Last_Loop > m_LoopInterval)
                return true;

            return false;
        }

        override public bool CanStop(TimeInfo last, TimeInfo cur)
        {
            // A negative keep time makes this return true on every check.
            if (m_KeepTime < 0)
                return true;
            if (cur.secondL - m_Start_Time > m_KeepTime)
            {
                return true;
            }
            return false;
        }
        override protected void OnStart(TimeInfo last, TimeInfo cur)
        {
            base.OnStart(last, cur);
            m_Start_Time = CalculateBeginTime(cur);
            //if m_LoopInterval==-1 for ever we don't do interval callback
            if(m_LoopInterval == 0)
            {
                // An interval of 0 would divide by zero below, so the method returns early and
                // m_Last_Loop keeps its previous value.
                MyLog.LogError("Error:m_LoopInterval==0");
                return;
            }
            // Aligns the last tick to the most recent whole interval since the start. For example,
            // with a start of 1000, a current time of 1250 and an interval of 100, the result is
            // 1000 + 2*100 = 1200.
            m_Last_Loop = m_Start_Time + (cur.secondL - m_Start_Time) / m_LoopInterval * m_LoopInterval;
        }
        override protected void OnInterval(TimeInfo last, TimeInfo cur)
        {
            base.OnInterval(last, cur);
            // Advancing by one interval instead of jumping to the current time lets a run that
            // lags behind catch up one tick per check.
            if (m_Last_Loop == -1)
                m_Last_Loop = cur.secondL;
            else
                m_Last_Loop += m_LoopInterval;
        }
        override protected void OnStop(TimeInfo last, TimeInfo cur)
        {
            base.OnStop(last, cur);
            m_Start_Time = -1;
            m_Last_Loop = -1;
        }
        #endregion
    }
}
