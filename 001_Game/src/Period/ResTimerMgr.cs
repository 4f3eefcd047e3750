/*
 * Singleton that maps resource ids to timers and turns timer hooks into events that carry the
 * resource id. The nested responder holds a manager and a resource id. Each of its hook overrides
 * calls the manager's matching internal method, which raises the corresponding public event when
 * it has subscribers. A timer's stop hook is reported through OnTimerEnd.
 */
using System;
using System.Collections.Generic;

namespace Game.Period
{
    public class ResTimerMgr : Singleton<ResTimerMgr>
    {
        private Dictionary<int, TimerBase> timers = new Dictionary<int, TimerBase>();

        public ResTimerMgr()
        {
        }

        public void Load()
        {
        }

        public void LoadServerOpenTimer(DateTime ServerOpenTime)
        {
        }

        /// <summary>
        /// Signature shared by all four events: the timer that changed state and the resource id it
        /// was registered under.
        /// </summary>
        public delegate void TimerEventFun(TimerBase timer, int res_id);

        public event TimerEventFun OnTimerStart;
        public event TimerEventFun OnTimerEnd;
        public event TimerEventFun OnTimerInterval;
        public event TimerEventFun OnTimerDestroy;

        /// <summary>
        /// Links one resource id to the manager, so that the plain hooks of ITimerEventResponder
        /// become events that carry that id.
        /// </summary>
        private class PeriodResTimerEventResponder : ITimerEventResponder
        {
            private int mResID;
            private ResTimerMgr mgr;
            public PeriodResTimerEventResponder(ResTimerMgr _mgr, int _res_id)
            {
                mResID = _res_id;
                mgr = _mgr;
            }

            #region Property
            public int res_id { get { return mResID; } }
            #endregion

            public override void OnStart()
            {
                mgr.OnStart(timer, res_id);
            }
            public override void OnInterval()
            {
                mgr.OnInterval(timer, res_id);
            }
            public override void OnStop()
            {
                mgr.OnEnd(timer, res_id);
            }
            public override void OnDestroy()
            {
                mgr.OnDestroy(timer, res_id);
            }
        }

        public TimerBase FindTimerByResID(int res_id)
        {
            TimerBase timer;
            // TryGetValue leaves `timer` null when the id is missing, so callers get null instead
            // of an exception.
            timers.TryGetValue(res_id, out timer);
            return timer;
        }

        /// <summary>
        /// 是否在进行中
        /// </summary>
        /// <param name="res_id"></param>
        /// <returns></returns>
        public bool IsTimerRunning(int res_id)
        {
            TimerBase timer = FindTimerByResID(res_id);
            // An unknown resource id counts as not running.
            if (timer == null)
                return false;
            return timer.IsRunning();
        }

        #region Timer_Event
        internal void OnStart(TimerBase timer, int res_id)
        {
            // With no subscribers the event is null, so each raiser checks before invoking.
            if (OnTimerStart != null)
                OnTimerStart(timer, res_id);
        }
        internal void OnEnd(TimerBase timer, int res_id)
        {
            if (OnTimerEnd != null)
                OnTimerEnd(timer, res_id);
        }
        internal void OnInterval(TimerBase timer, int res_id)
        {
            if (OnTimerInterval != null)
                OnTimerInterval(timer, res_id);
        }
        internal void OnDestroy(TimerBase timer, int res_id)
        {
            if (OnTimerDestroy != null)
                OnTimerDestroy(timer, res_id);
        }
        #endregion 
    }
}
