/*
 * Repeating timer whose window comes from a t_loop_time_point. Each period's start is that point,
 * with its -1 fields filled from the current time, in seconds from TimeBaseMgr.cStartTime. It
 * starts when the point was crossed between two ticks, or when the current second already lies
 * inside [start, start + keep]. It stops once more than m_KeepTime seconds have passed since that
 * start, and fires intervals on a grid of m_LoopInterval seconds from it. Unlike Calculagraph it
 * doesn't destroy itself on stop, so it can start again in a later period.
 */
using System;
using System.Linq;

namespace Game.Period
{
    /// <summary>
    /// 以天为开始算循环的定时器计时
    /// 1、定义循环周期时间。如：每天，每周，每月，每年；
    /// 2、定义此周期的开始时间点。如：每天：from 0：0；每周，from周一；......
    /// 3、计时器 内部状态存储 计时器是否正在开始，并且若在运行此计时器，根据此内部参数判断循环的进行。
    /// 
    /// </summary>
    public class LoopPeriodTimer : TimerBase
    {
        protected t_loop_time_point m_StartPointDesc;  //计时器开始计算的时间点
        protected long m_KeepTime;  //持续时间（单位：秒）
        protected long m_LoopInterval;//循环间隔
        protected long m_Start_Time;    //实际计算的开始时间
        protected long m_Last_Loop; //为了防止时间出现偏移，必须记录下来


        public LoopPeriodTimer(TimerMgr pMgr, int id)
            : base(pMgr, id)
        {
            m_Start_Time = -1;
            m_KeepTime = -1;
            m_LoopInterval = -1;
            m_Last_Loop = -1;

        }

        /// <summary>
        /// 开始创建过程
        /// </summary>
        /// <param name="_start">开始计时的时间（如：每天的几点几分几秒 or 每月的几号几点几分几秒  or  每年的几月几号几分几秒 等等）</param>
        /// <param name="_KeepTime">持续时间</param>
        /// <param name="_LoopInterval">循环间隔</param>
        /// <returns></returns>
        public bool Create(t_loop_time_point _start, long _KeepTime, long _LoopInterval)
        {
            this.m_StartPointDesc = _start;
            this.m_KeepTime = _KeepTime;
            this.m_LoopInterval = _LoopInterval;
            return true;
        }

        public long GetStartTime()
        {
            return this.m_Start_Time;
        }

        public long GetKeepTime()
        {
            return this.m_KeepTime;
        }

        public long GetLoopInterval()
        {
            return this.m_LoopInterval;
        }

        /// <summary>
        /// 根据此时间的状态，来计算此计数器开始的时间
        /// </summary>
        /// <param name="_t"></param>
        /// <returns></returns>
        public long CalculateBeginTime(TimeInfo _t)
        {
            // For a point of 08:00:00 with the other fields at -1, a tick at 08:30 yields today's
            // 08:00, counted in seconds from TimeBaseMgr.cStartTime.
            System.DateTime _time = this.m_StartPointDesc.MackPointTimeUseTM(_t);
            return (long)(_time - TimeBaseMgr.cStartTime).TotalSeconds;
        }

        public override bool CanStart(TimeInfo last, TimeInfo cur)
        {
            if (this.IsRunning())
                return false;
            // Ticks within the same second can't start it.
            if (cur.secondL == last.secondL)
                return false;

            //当两次计时器，探测到了时间这么接近的时候 或、某时间内经过  说明可以开始了~~
            if (m_StartPointDesc.IsMiddleOfTM(last, cur))
                return true;

            //当然，当前时间的状态已经是在持续时间内了，那么，也可以开始了
            long _start_time = CalculateBeginTime(cur);
            // With a start of 08:00 and a keep time of 3600, any tick from 08:00:00 to 09:00:00
            // inclusive starts it.
            if ((_start_time <= cur.secondL) && (cur.secondL <= _start_time + m_KeepTime))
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

            if (cur.secondL - m_Last_Loop > m_LoopInterval)
            {
                return true;
            }
            return false;
        }

        public override bool CanStop(TimeInfo last, TimeInfo cur)
        {
            // A negative keep time makes every check report stop.
            if (m_KeepTime < 0)
                return true;

            // The comparison is strict: with a start of 08:00 and a keep time of 3600, the first
            // stopping second is 09:00:01.
            if (cur.secondL - m_Start_Time > m_KeepTime)
            {
                return true;
            }
            return false;
        }


        protected override void OnStart(TimeInfo last, TimeInfo cur)
        {
            base.OnStart(last, cur);
            // The start is recomputed from cur, not taken from the tick that crossed the point.
            m_Start_Time = CalculateBeginTime(cur);
            if (m_LoopInterval == 0)
            {
                MyLog.LogError("Error:m_LoopInterval ==0");
                return;
            }
            // Snapped like Calculagraph: start s, interval 600 and cur s + 1500 give s + 1200. A
            // zero interval is logged before the division and leaves m_Last_Loop unchanged.
            m_Last_Loop = (cur.secondL - m_Start_Time) / m_LoopInterval * m_LoopInterval + m_Start_Time;
        }

        protected override void OnInterval(TimeInfo last, TimeInfo cur)
        {
            base.OnInterval(last, cur);
            if (m_Last_Loop == -1)
                m_Last_Loop = cur.secondL;
            else
                m_Last_Loop += m_LoopInterval;
        }

        protected override void OnStop(TimeInfo last, TimeInfo cur)
        {
            base.OnStop(last, cur);
            // Reset so that a later start computes both again.
            m_Start_Time = -1;
            m_Last_Loop = -1;
        }
    }
}
