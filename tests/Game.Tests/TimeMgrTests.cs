/*
 * Checks TimeBaseMgr's timed events and frame callbacks. Events are registered with delays in
 * seconds, and SetTime moves the clock forward. Each Update fires every event that has come due,
 * earliest first, and calls every frame callback with a FrameTimer.
 */
using System;
using System.Collections.Generic;
using Game;
using Xunit;

namespace Game.Tests
{
    public class TimeMgrTests
    {
        [Fact]
        public void TimedEventsFireInTimeOrderOnceDue()
        {
            TimeBaseMgr time = new TimeBaseMgr();
            List<string> fired = new List<string>();
            time.AddOnceEvent(5, t => fired.Add("5s"));
            time.AddEventEx(3, 2, t => fired.Add("3s"));
            time.AddOnceEvent(2, t => fired.Add("2s"));
            TimeBaseMgr.IEventHandle cancelled = time.AddOnceEvent(4, t => fired.Add("4s"));
            time.AddEvent(20, t => fired.Add("20s"));
            // Cancelling the 4 s event before any Update keeps "4s" out of the list.
            cancelled.Cancle();

            time.Update();
            Assert.Empty(fired);

            // Move the clock 10 s on: everything due by then fires in this Update, earliest first,
            // and the 3 s event fires twice (at 3 s and 6 s) as its count allows.
            time.SetTime(DateTime.Now.AddSeconds(10));
            time.Update();
            // Events due by 10 s are the 2 s one, the 3 s one at 3 s, the 5 s one, and the 3 s one
            // again at 6 s, in that order.
            Assert.Equal(new[] { "2s", "3s", "5s", "3s" }, fired);

            // Nothing new is due, so a second Update at the same time adds nothing.
            time.Update();
            Assert.Equal(4, fired.Count);

            // Moving to 25 s brings the 20 s event due.
            time.SetTime(DateTime.Now.AddSeconds(25));
            time.Update();
            Assert.Equal("20s", fired[fired.Count - 1]);
        }

        [Fact]
        public void FrameCallbacksRunOnEachUpdateWithTheFrameSpan()
        {
            TimeBaseMgr time = new TimeBaseMgr();
            List<FrameTimer> frames = new List<FrameTimer>();
            time.AddFrameUpdate(ft => frames.Add(ft));

            // The first frame's t is the time from before SetTime, so its span covers the roughly
            // 2 s jump.
            TimeInfo before = time.curTime;
            time.SetTime(DateTime.Now.AddSeconds(2));
            FrameTimer first = time.Update();
            time.Update();
            time.Update();

            Assert.Equal(3, frames.Count);
            Assert.Same(first, frames[0]);
            Assert.Same(before, frames[0].t);
            // lElapse is in milliseconds and deltaTime is in seconds; later Updates with no jump
            // give spans under 1 s.
            Assert.InRange(frames[0].lElapse, 1900, 3000);
            Assert.InRange(frames[0].deltaTime, 1.9f, 3f);
            Assert.InRange(frames[1].deltaTime, 0f, 1f);
        }
    }
}
