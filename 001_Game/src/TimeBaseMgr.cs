/*
 * A clock that is advanced by calling Update once per frame. Each call samples local time plus the
 * offset set by SetTime and measures the span since the previous sample. It passes that span to
 * every frame callback, then fires the timed events that are due. Timed events sit in a priority
 * queue ordered by their next due second. Repeating events are pushed back with their period
 * added. Cancelled events stay queued until they come due and are then dropped. All derived values
 * count from cStartTime rather than being wall-clock values.
 */
using System;
using System.Collections.Generic;
using Game.Collections;

namespace Game
{

    /// <summary>
    /// 时间管理器
    /// </summary>
    public class TimeBaseMgr 
    {
        /// <summary>
        /// Epoch for second, secondL, secondD and ticks. The int second stays in range for about 68
        /// years after it.
        /// </summary>
        public static readonly DateTime cStartTime = new DateTime(2016,1,1);        //从这个时间开始比较

        //当前时间
        private TimeInfo mCurTime = null;

        //上一次时间
        private TimeInfo mLastTime = null;
        

        //时间偏移
        private TimeSpan mTimeOffset = new TimeSpan(0);


        //帧更新事件
        private List<OnUpdateEvent> mFrameEvents = new List<OnUpdateEvent>();

        //定义事件
        private PriorityQueue<EventInfo> mCurstomEvents = new PriorityQueue<EventInfo>(new EventInfoCom());

        /// <summary>
        /// init
        /// </summary>
        public TimeBaseMgr()
        {
            mCurTime = makeTimeInfo();
            // Both samples start at construction time, so the first Update's elapsed span runs
            // from construction rather than from zero.
            mLastTime = mCurTime;
        }

        /// <summary>
        /// 时间相关操作定义
        /// </summary>
        public delegate void OnUpdateEvent(FrameTimer frame);

        public delegate void OnTimeEvent(TimeInfo time);

        public interface IEventHandle
        {
            /// <summary>
            /// 执行次数
            /// </summary>
            int excCount { get; }

            /// <summary>
            /// 事件
            /// </summary>
            event OnTimeEvent onEvent;

            /// <summary>
            /// 取消
            /// </summary>
            void Cancle();
        }

        /// <summary>
        /// These read the snapshot taken by the last Update, or by the constructor, so they do not
        /// advance between Update calls.
        /// </summary>
        public System.DateTime Now { get { return mCurTime.Now; } }

        public int second { get { return mCurTime.second; } }

        public long secondL { get { return mCurTime.secondL; } }

        public double secondD { get { return mCurTime.secondD; } }

        /// <summary>
        /// Milliseconds since cStartTime, not .NET ticks; see makeTimeInfo.
        /// </summary>
        public long ticks { get { return mCurTime.ticks; } }

        public TimeInfo curTime { get { return mCurTime; } }

        /// <summary>
        /// Drops every frame callback and pending timed event without calling Cancle, so handles
        /// already handed out are not marked cancelled.
        /// </summary>
        public void Clear()
        {
            mCurstomEvents.Clear();
            mFrameEvents.Clear();
        }

        /// <summary>
        /// 添加帧事件 回调每帧执行
        /// </summary>
        /// <param name="_update"></param>
        public void AddFrameUpdate(OnUpdateEvent _update)
        {
            // Callbacks are never removed one at a time; only Clear empties this list. A callback
            // must not call AddFrameUpdate or Clear while Update runs, because Update is
            // enumerating the list at that moment.
            mFrameEvents.Add(_update);
        }

        /// <summary>
        /// 添加到达时间后执行的，无限次数
        /// </summary>
        /// <param name="iSecondPerEvent">回调时间</param>
        /// <param name="_event">回调函数</param>
        /// <returns></returns>
        public IEventHandle AddEvent(int iSecondPerEvent, OnTimeEvent _event = null)
        {
            // A count of -1 keeps eventCount negative, so Exc keeps returning true and the event
            // repeats until it is cancelled.
            return AddEventEx(iSecondPerEvent, -1, _event);
        }

        /// <summary>
        /// 添加定时触发事件，只触发一次
        /// </summary>
        /// <param name="iSecondPerEvent"></param>
        /// <param name="_event"></param>
        /// <returns></returns>
        public IEventHandle AddOnceEvent(int iSecondPerEvent, OnTimeEvent _event = null)
        {
            return AddEventEx(iSecondPerEvent, 1, _event);
        }

        /// <summary>
        /// 添加定时触发事件，，有限次数
        /// </summary>
        /// <param name="iSecondPerEvent">回调时间</param>
        /// <param name="iEventCount">触发次数</param>
        /// <param name="_event">回调函数</param>
        /// <returns></returns>
        public IEventHandle AddEventEx(int iSecondPerEvent, int iEventCount, OnTimeEvent _event = null)
        {
            EventInfo _handle = new EventInfo();
            _handle.mSecondPerEvent = iSecondPerEvent;
            // The due second counts from the last sampled second, not the live clock. For example,
            // an event added at second 100 with period 5 is first due at 105.
            _handle.mNextEventSecond = this.second + iSecondPerEvent;
            _handle.eventCount = iEventCount;
            // With no handler, Exc returns false, so the event is counted once and then dropped
            // the first time it comes due.
            if(_event != null)
                _handle.onEvent += _event;

            mCurstomEvents.Push(_handle);

            // The same EventInfo is both the queue entry and the caller's handle for Cancle.
            return _handle;
        }

        /// <summary>
        /// 移除监听的时间
        /// </summary>
        /// <param name="handle"></param>
        public void RemoveEvent(IEventHandle handle)
        {
            if (handle != null)
                handle.Cancle();
        }

        private TimeInfo makeTimeInfo()
        {
            // Adding mTimeOffset makes every sample follow the time last passed to SetTime.
            return makeTimeInfo(System.DateTime.Now + this.mTimeOffset);
        }

        /// <summary>
        /// 生成时间
        /// </summary>
        /// <param name="_second"></param>
        /// <returns></returns>
        public static TimeInfo makeTimeInfoBySecond(int _second)
        {
            return makeTimeInfo(cStartTime + TimeSpan.FromSeconds((double)_second));
        }

        /// <summary>
        /// 生成时间
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static TimeInfo makeTimeInfo(System.DateTime t)
        {
            TimeInfo ti = new TimeInfo();

            ti.Now = t;

            // Example: a time 90.5 s after cStartTime gives secondD 90.5, secondL and second 90,
            // and ticks 90500. TimeSpan.Ticks counts 100 ns units, so dividing by 10000 yields
            // milliseconds.
            System.TimeSpan ts = ti.Now - cStartTime;
            ti.secondD = ts.TotalSeconds;
            ti.secondL = (long)ti.secondD;
            ti.second = (int)ti.secondL;
            ti.ticks = ts.Ticks / 10000;

            return ti;
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        /// <param name="time"></param>
        public void SetTime(DateTime time)
        {
            // Only the difference from local time is stored, so the shifted clock keeps running.
            // The change takes effect at the next Update, because mCurTime is not resampled here.
            this.mTimeOffset = time - System.DateTime.Now;
        }

        public static FrameTimer makeFrameTime(TimeInfo tLast, TimeInfo tNew)
        {
            FrameTimer ret = new FrameTimer();

            ret.t = tLast;
            // Elapse keeps full precision, while lElapse is in whole milliseconds.
            ret.Elapse = tNew.Now - tLast.Now;
            // Example: tLast.ticks 1000 and tNew.ticks 1016 give lElapse and iElapse of 16 and a
            // deltaTime of 0.016 seconds.
            ret.lElapse = (tNew.ticks - tLast.ticks);
            ret.iElapse = (int)ret.lElapse;
            ret.deltaTime = ret.iElapse * 0.001f;

            return ret;
        }

        private class EventInfoCom : IComparer<EventInfo>
        {
            public int Compare(EventInfo x, EventInfo y)
            {
                // Compares y to x, which reverses the natural order. Update depends on Top
                // returning the event with the smallest mNextEventSecond, because it stops at the
                // first event that is not yet due.
                return y.mNextEventSecond.CompareTo(x.mNextEventSecond);
            }
        }

        /// <summary>
        /// eventCount is -1 for an endless event, positive for the firings still left, and 0 once
        /// the event is cancelled or used up.
        /// </summary>
        private class EventInfo : IEventHandle
        {
            public int mSecondPerEvent;
            /// <summary>
            /// Compared with secondL in Update. Each firing advances it by mSecondPerEvent instead
            /// of resetting it from the time the event actually fired.
            /// </summary>
            public int mNextEventSecond;
            //剩余次数
            public int eventCount = -1;
            //执行过的次数
            private int mExcCount = 0;

            public event OnTimeEvent onEvent;

            public int excCount
            {
                get { return mExcCount; }
            }

            public bool Exc(TimeInfo curTime)
            {
                // A cancelled handle is rejected here once it reaches the top of the queue; this
                // is where Cancle's delayed removal completes.
                if (eventCount == 0)
                    return false;
                // Counted before the handler runs, so the count also rises when there is no
                // handler or the handler throws.
                mExcCount++;
                if(onEvent != null)
                {
                    // A throwing handler is logged, and the event keeps its schedule.
                    try
                    {
                        onEvent(curTime);
                    }catch(Exception ex)
                    {
                        MyLog.LogError("time exc error!{0},{1}", onEvent, ex);
                    }
                    if (eventCount < 0)
                        return true;
                    else
                    {
                        // Example: a count of 3 returns true, true, then false, so the event fires
                        // three times. AddOnceEvent's count of 1 returns false straight after its
                        // first firing.
                        if (eventCount > 0)
                            eventCount--;
                        return eventCount > 0;
                    }
                }
                return false;
            }
            public void Cancle()
            {
                //不直接销毁，在下一帧验证执行的时候自动清理
                this.eventCount = 0;
            }
        }

        /// <summary>
        /// update
        /// </summary>
        public FrameTimer Update()
        {
            // Time is sampled once per call, so every callback and timed event in this Update sees
            // the same time.
            TimeInfo tCurrent = this.makeTimeInfo();
            this.mLastTime = mCurTime;
            mCurTime = tCurrent;

            //更新事件
            FrameTimer ft = makeFrameTime(mLastTime, tCurrent);
            foreach (OnUpdateEvent e in mFrameEvents)
            {
                try
                {
                    e(ft);
                }catch(Exception ex)
                {
                    MyLog.LogError("time fram error:{0},msg:{1}", e, ex);
                }
            }

            //处理定时事件
            while (mCurstomEvents.Count > 0)
            {
                EventInfo ei = mCurstomEvents.Top();
                // Timed events fire only from Update, so an event runs at the first Update at or
                // after its due second and can be late by up to one frame.
                if (mCurTime.secondL >= ei.mNextEventSecond)
                {
                    mCurstomEvents.Pop();
                    if (ei.Exc(mCurTime))
                    {
                        // Rescheduling from the due second, not the current one, lets a stalled
                        // clock catch up. For example, a 5-second event due at 105 with secondL at
                        // 117 fires for 105, 110 and 115 in this one Update, then waits for 120.
                        ei.mNextEventSecond += ei.mSecondPerEvent;
                        mCurstomEvents.Push(ei);
                    }
                }else
                {
                    break;
                }
            }

            return ft;
        }

    }
}
