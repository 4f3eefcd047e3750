using System.Collections.Generic;

namespace Game.Period
{
    /// <summary>
    /// A timer driven by TimerMgr: each Update asks the subclass whether it may start, fire an
    /// interval or stop, and on each step tells the attached event responders. A timer that
    /// depends on another only works while that one runs, and stops when it does not.
    /// </summary>
    public class TimerBase : ITimer
    {
        protected TimerMgr m_pMgr;
        private int m_id;
        private eTimerState m_state = eTimerState.eWait;
        private ITimer m_DependTimer;
        private List<ITimerEventResponder> m_Responders = new List<ITimerEventResponder>();

        public TimerBase(TimerMgr pMgr, int id)
        {
            m_pMgr = pMgr;
            m_id = id;
        }

        public int id { get { return m_id; } }

        public eTimerState state { get { return m_state; } }

        public ITimer dependTimer { get { return m_DependTimer; } }

        public void SetDependTimer(ITimer _depend)
        {
            m_DependTimer = _depend;
        }

        public bool IsRunning()
        {
            return m_state == eTimerState.eRunning;
        }

        public virtual bool CanStart(TimeInfo last, TimeInfo cur)
        {
            return false;
        }

        public virtual bool CanInterval(TimeInfo last, TimeInfo cur)
        {
            return false;
        }

        public virtual bool CanStop(TimeInfo last, TimeInfo cur)
        {
            return false;
        }

        public void Update(TimeInfo last, TimeInfo cur)
        {
            if (m_state == eTimerState.eDestroy)
                return;

            if (m_DependTimer != null && m_DependTimer.state != eTimerState.eRunning)
            {
                if (IsRunning())
                    OnStop(last, cur);
                return;
            }

            if (!IsRunning() && CanStart(last, cur))
                OnStart(last, cur);

            if (IsRunning())
            {
                if (CanInterval(last, cur))
                    OnInterval(last, cur);
                if (CanStop(last, cur))
                    OnStop(last, cur);
            }
        }

        protected virtual void OnStart(TimeInfo last, TimeInfo cur)
        {
            m_state = eTimerState.eRunning;
            for (int i = 0; i < m_Responders.Count; ++i)
                m_Responders[i].OnStart();
        }

        protected virtual void OnInterval(TimeInfo last, TimeInfo cur)
        {
            for (int i = 0; i < m_Responders.Count; ++i)
                m_Responders[i].OnInterval();
        }

        protected virtual void OnStop(TimeInfo last, TimeInfo cur)
        {
            m_state = eTimerState.eWait;
            for (int i = 0; i < m_Responders.Count; ++i)
                m_Responders[i].OnStop();
        }

        public void AttachAndRegEventResponder(ITimerEventResponder pEventResponder)
        {
            pEventResponder.AttachAndProductID(this);
            m_Responders.Add(pEventResponder);
        }

        public void UnRegAndDeleteEventResponder(ITimerEventResponder pEventResponder)
        {
            if (m_Responders.Remove(pEventResponder))
                pEventResponder.AttachAndProductID(null);
        }

        /// <summary>
        /// Called by TimerMgr when it drops the timer: marks it destroyed, tells the responders
        /// and lets them go.
        /// </summary>
        public void Distroy()
        {
            m_state = eTimerState.eDestroy;
            for (int i = 0; i < m_Responders.Count; ++i)
                m_Responders[i].OnDestroy();
            m_Responders.Clear();
        }
    }
}
