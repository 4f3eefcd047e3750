using System.Collections.Generic;

namespace Game.Period
{
    public class TimerMgr : Singleton<TimerMgr>
    {
        protected TimeInfo m_lastTime;

        int m_last_use_id;
        protected Dictionary<int, TimerBase> m_Timers = new Dictionary<int, TimerBase>();
        protected List<int> m_WillDistroyTimer = new List<int>();
        public TimerMgr()
        {
            m_last_use_id = 0;
            m_lastTime = TimeMgr.singleton.curTime;
            TimeMgr.singleton.AddEvent(1, Update);
        }

        public TimeInfo lastProcessTime { get { return m_lastTime; } }

        #region Create_Timer
        /// <summary>
        /// time interval is a daily loop, daily
        /// </summary>
        /// <param name="_start">the start time in one day</param>
        /// <param name="_KeepTime">in sec, must big than 0. </param>
        /// <param name="_LoopInterval">if == 0 do not callback intervalproc</param>
        /// <returns></returns>
        public LoopPeriodTimer CreatePeriodTimer(t_loop_time_point _start, long _KeepTime, long _LoopInterval)
        {
            LoopPeriodTimer timer = new LoopPeriodTimer(this, ProductID());
            if (timer != null)
            {
                timer.Create(_start, _KeepTime, _LoopInterval);
                m_Timers[timer.id] = timer;
            }
            return timer;
        }
        /// <summary>
        /// time interval is a weekly loop
        /// </summary>
        /// <param name="_start">the start time in one week</param>
        /// <param name="_KeepTime">in sec, must big than 0. </param>
        /// <param name="_LoopInterval">if == 0 do not callback intervalproc</param>
        /// <returns></returns>
        public LoopPeriodWeekTimer CreatePeriodWeekTimer(t_week_point _start, long _KeepTime, long _LoopInterval)
        {
            LoopPeriodWeekTimer timer = new LoopPeriodWeekTimer(this, ProductID());
            if (timer != null)
            {
                timer.Create(_start, _KeepTime, _LoopInterval);
                m_Timers[timer.id] = timer;
            }
            return timer;
        }
        /// <summary>
        /// a timer for loop
        /// </summary>
        /// <param name="_start">in sec, actual time is m_lastTime + _start</param>
        /// <param name="_KeepTime">in sec ,_KeepTime>0 </param>
        /// <param name="_LoopInterval">in sec, if _LoopInterval == 0, IntervalProc() will not call anyway</param>
        /// <returns></returns>
        public Calculagraph CreateCalculagraph(long _start, long _KeepTime, long _LoopInterval)
        {
            Calculagraph timer = new Calculagraph(this, ProductID());
            if (timer != null)
            {
                timer.Create(_start + m_lastTime.secondL, _KeepTime, _LoopInterval);
                m_Timers[timer.id] = timer;
            }
            return timer;
        }
        #endregion

        public void DistroyTimer(int id)
        {
            TimerBase timer = GetTimerByID(id);
            if (timer != null)
                DistroyTimer(timer);
        }
        public void DistroyTimer(TimerBase timer)
        {
            if (timer != null)
            {
                int id = timer.id;
                if (GetTimerByID(id) != null)
                    m_WillDistroyTimer.Add(id);
            }
        }

        #region Update
        void Update(TimeInfo t)
        {
            if (m_lastTime.secondL == t.secondL)
                return;
            foreach (TimerBase timer in m_Timers.Values)
            {
                timer.Update(m_lastTime, t);
                if (timer.state == eTimerState.eDestroy)
                    m_WillDistroyTimer.Add(timer.id);
            }
            DistroyWillDistroyTimers();
            m_lastTime = t;
        }
        #endregion

        public void Distroy()
        {
            DistroyWillDistroyTimers();
            foreach (TimerBase timer in m_Timers.Values)
            {
                if (timer != null)
                    timer.Distroy();
            }
            m_Timers.Clear();
        }
        public void DistroyWillDistroyTimers()
        {
            foreach (int id in m_WillDistroyTimer)
            {
                TimerBase timer;
                if (m_Timers.TryGetValue(id, out timer))
                {//destroy it
                    timer.Distroy();
                    m_Timers.Remove(id);
                }
            }
            m_WillDistroyTimer.Clear();
        }

        protected int ProductID()
        {
            do
            {
                ++m_last_use_id;
                if (m_last_use_id < 0)
                    m_last_use_id = 0;
            } while (GetTimerByID(m_last_use_id) != null);
            return m_last_use_id;
        }

        public TimerBase GetTimerByID(int id)
        {
            TimerBase timer;
            if (m_Timers.TryGetValue(id, out timer))
                return timer;
            return null;
        }
    }
}
