namespace Game
{
    /// <summary>
    /// Periods, in seconds, for TimeMgr.AddEvent.
    /// </summary>
    public static class TimeEvent
    {
        public const int TIMER_EVENT_SECOND = 1;
    }
}
