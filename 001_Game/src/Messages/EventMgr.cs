/*
 * Tracks pending callback events by integer id, each with a one-shot timeout. An event ends
 * through SetResult, called either with a real result or by the timer. SetResult removes the event
 * from its manager and cancels the timer. It then reports the result first to the manager's
 * onEventResult and then to the event's own onResult. ProductEventMgr allocates ids locally, while
 * ReciveEventMgr registers ids supplied by the caller.
 */
using System;
using System.Collections.Generic;
namespace Game.Messages
{
    public class EventMgrBase
    {
        public class Event
        {
            private EventMgrBase mgr;
            internal TimeBaseMgr.IEventHandle listNode;
            public int id;
            public MethodCallInfo.ActionInfo action;
            public event Action<int, eEventResultType, object[]> onResult;
            internal Event(EventMgrBase mgr, int id, MethodCallInfo.ActionInfo action)
            {
                this.mgr = mgr;
                this.id = id;
                this.action = action;
            }
            /// <summary>
            /// Removal happens before the callbacks run, so a handler that looks the id up with
            /// Find no longer sees it.
            /// </summary>
            public void SetResult(eEventResultType rType, object[] objs)
            {
                this.mgr.RemoveResult(this);
                this.mgr.OnEventResult(this, rType, objs);
                if (this.onResult != null)
                {
                    this.onResult(this.id, rType, objs);
                }
            }
        }
        public const int invalidataID = -1;
        protected Dictionary<int, EventMgrBase.Event> events = new Dictionary<int, EventMgrBase.Event>();
        protected int timeOut = 30;
        public event Action<EventMgrBase.Event, eEventResultType, object[]> onEventResult;
        private void OnEventResult(EventMgrBase.Event _event, eEventResultType tResult, object[] objs)
        {
            if (this.onEventResult != null)
            {
                this.onEventResult(_event, tResult, objs);
            }
        }
        public void SetTimeOut(int _timeOut)
        {
            this.timeOut = _timeOut;
        }
        /// <summary>
        /// Only an event still holding its timer node is removed; the node is cancelled and
        /// cleared.
        /// </summary>
        private void RemoveResult(EventMgrBase.Event ev)
        {
            if (ev.listNode != null)
            {
                this.events.Remove(ev.id);
                if (ev.listNode != null)
                {
                    ev.listNode.Cancle();
                    ev.listNode = null;
                }
            }
        }
        /// <summary>
        /// An existing event with the same id is replaced in the dictionary. The timer fires after
        /// timeOut (30 unless SetTimeOut changed it) and ends the event with TimeOut and no values.
        /// </summary>
        protected void _AddEvent(EventMgrBase.Event _event)
        {
            this.events[_event.id] = _event;
            _event.listNode = TimeMgr.singleton.AddOnceEvent(this.timeOut, delegate(TimeInfo t)
            {
                this.events.Remove(_event.id);
                _event.SetResult(eEventResultType.TimeOut, null);
            });
        }
        public EventMgrBase.Event Find(int id)
        {
            EventMgrBase.Event result;
            this.events.TryGetValue(id, out result);
            return result;
        }
    }
    public class ReciveEventMgr : EventMgrBase
    {
        internal EventMgrBase.Event AddEvent(int id, MethodCallInfo.ActionInfo action)
        {
            // A negative id, such as the -1 sent for a missing delegate, registers nothing and
            // returns null.
            if (id < 0)
            {
                return null;
            }
            EventMgrBase.Event @event = new EventMgrBase.Event(this, id, action);
            this._AddEvent(@event);
            return @event;
        }
    }
    public class ProductEventMgr : EventMgrBase
    {
        private int cur_id;
        /// <summary>
        /// Scans forward from cur_id to the first id not pending, wrapping to 0 after int overflow.
        /// Example: cur_id 5 with 5 and 6 pending yields 7 and leaves cur_id at 8.
        /// </summary>
        internal EventMgrBase.Event ProductEvent(MethodCallInfo.ActionInfo action)
        {
            while (this.Find(this.cur_id) != null)
            {
                this.cur_id++;
                if (this.cur_id < 0)
                {
                    this.cur_id = 0;
                }
            }
            EventMgrBase.Event @event = new EventMgrBase.Event(this, this.cur_id, action);
            this.cur_id++;
            if (this.cur_id < 0)
            {
                this.cur_id = 0;
            }
            this._AddEvent(@event);
            return @event;
        }
    }
}
