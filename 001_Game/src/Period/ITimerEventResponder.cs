/*
 * Base class for objects that react to a timer's start, interval, stop and destroy hooks. Each
 * hook is an empty virtual method meant to be overridden, and `timer` reports whatever
 * AttachAndProductID last stored, which is null until then.
 */
namespace Game.Period
{
    public class ITimerEventResponder
    {
        protected TimerBase m_pTimer;

        public ITimerEventResponder()
        {
            m_pTimer = null;
        }

        #region Property
        public TimerBase timer
        {
            get
            {
                return m_pTimer;
            }
        }
        #endregion

        public void AttachAndProductID(TimerBase pTimer)
        {
            m_pTimer = pTimer;
        }
        public virtual void OnStart()
        {

        }
        public virtual void OnInterval()
        {

        }
        public virtual void OnStop()
        {

        }
        public virtual void OnDestroy()
        {

        }
    }
}
