/*
 * Defines the values a scenario script can yield to pause: a timed wait, a one-frame wait, and two
 * condition waits that Scenario polls through IKeepWait.
 */
using System;
using Game.Data;

namespace Game.Commands.Scenarios
{
    /// <summary>
    /// 时间等待
    /// </summary>
    public class WaitForSecond : IWaitable
    {
        public float endTime { get; protected set; }

        public WaitForSecond(float _endTime)
        {
            endTime = _endTime;
        }
    }

    /// <summary>
    /// 等待一帧
    /// </summary>
    public class WaitOneFrame : IWaitable
    {
        public WaitOneFrame()
        {
        }
    }

    /// <summary>
    /// 保持等待
    /// </summary>
    public class KeepWait : IKeepWait, IWaitable
    {
        Func<bool> fun;

        public KeepWait(Func<bool> _fun)
        {
            fun = _fun;
        }

        /// <summary>
        /// The wait holds while the function returns true.
        /// </summary>
        public bool IsKeep()
        {
            return fun();
        }
    }

    /// <summary>
    /// 直到
    /// </summary>
    public class WaiteUntil : IKeepWait, IWaitable
    {
        Func<bool> fun;

        public WaiteUntil(Func<bool> _fun)
        {
            fun = _fun;
        }


        public bool Until()
        {
            return fun();
        }

        /// <summary>
        /// Inverted, so the wait holds until the function first returns true.
        /// </summary>
        public bool IsKeep()
        {
            return !fun();
        }
    }

}
