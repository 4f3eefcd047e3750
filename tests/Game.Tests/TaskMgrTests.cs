/*
 * Checks that TaskMgr runs each queued task's Run on a worker thread, while the follow-up
 * callbacks (OnAfterUpdate, and OnExcTaskError when Run throws) wait until the main thread calls
 * Update. RecordWorker logs the order of those callbacks and the thread each ran on, and
 * RecordTask signals when it ran. The tests also check that tasks queued before Start run once it
 * is called, and that stopping sets willExit and closes the worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Game;
using Xunit;

namespace Game.Tests
{
    public class TaskMgrTests
    {
        /// <summary>
        /// events is only touched under its lock, because the test reads it while a worker thread
        /// may still be busy; closed lets the test check OnClose without waiting.
        /// </summary>
        class RecordWorker : IWorker
        {
            public bool willExit { get; set; }
            public object data { get; set; }
            public List<string> events = new List<string>();
            public int afterThread;
            public int errorThread;
            public Exception error;
            public ManualResetEvent closed = new ManualResetEvent(false);

            public void OnClose() { closed.Set(); }
            public void OnProUpdate() { }
            public void OnAfterUpdate()
            {
                afterThread = Thread.CurrentThread.ManagedThreadId;
                lock (events) events.Add("after");
            }
            public void OnExcTaskError(ITask task, Exception e)
            {
                errorThread = Thread.CurrentThread.ManagedThreadId;
                error = e;
                lock (events) events.Add("error");
            }
            public void OnError(string name, Exception e) { lock (events) events.Add("worker error"); }
        }

        class OneWorkerCreater : IWorkerCreater
        {
            public RecordWorker worker = new RecordWorker();
            /// <summary>
            /// Create hands back the same instance every time, so the test can inspect the worker
            /// that ran the task.
            /// </summary>
            public IWorker Create() { return worker; }
        }

        class RecordTask : ITask
        {
            public int runThread;
            public IWorker runWorker;
            public Exception toThrow;
            public ManualResetEvent done = new ManualResetEvent(false);

            /// <summary>
            /// done is set before the throw, so the test's wait does not depend on how the thrown
            /// exception is handled.
            /// </summary>
            public void Run(IWorker worker)
            {
                runThread = Thread.CurrentThread.ManagedThreadId;
                runWorker = worker;
                done.Set();
                if (toThrow != null)
                    throw toThrow;
            }
        }

        /// <summary>
        /// Calls Update about once per millisecond until the condition holds or 10 s pass. It
        /// returns quietly on timeout, leaving the caller's asserts to report the failure.
        /// </summary>
        static void UpdateUntil(TaskMgr mgr, Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!until() && DateTime.Now < end)
            {
                mgr.Update();
                Thread.Sleep(1);
            }
        }

        [Fact]
        public void TaskRunsOnAWorkerAndItsEndComesBackInUpdate()
        {
            int mainThread = Thread.CurrentThread.ManagedThreadId;
            OneWorkerCreater creater = new OneWorkerCreater();
            RecordWorker worker = creater.worker;
            TaskMgr mgr = new TaskMgr(creater, 1, 1);
            mgr.Start();
            try
            {
                RecordTask task = new RecordTask();
                mgr.AddTask(task);
                Assert.True(task.done.WaitOne(10000));
                // Gives the worker 50 ms to hand back its completion, so the empty list below
                // shows the completion is held until Update.
                Thread.Sleep(50);
                // The end waits for the main thread's Update.
                lock (worker.events) Assert.Empty(worker.events);

                mgr.Update();
                Assert.NotEqual(mainThread, task.runThread);
                Assert.Same(worker, task.runWorker);
                Assert.Equal(new[] { "after" }, worker.events);
                Assert.Equal(mainThread, worker.afterThread);

                RecordTask failing = new RecordTask { toThrow = new InvalidOperationException("boom") };
                mgr.AddTask(failing);
                // Three events are expected: the first task's "after", then the failing task's
                // "error" followed by its own "after", all delivered during these Updates.
                UpdateUntil(mgr, () => worker.events.Count == 3);
                Assert.Equal(new[] { "after", "error", "after" }, worker.events);
                Assert.Same(failing.toThrow, worker.error);
                Assert.Equal(mainThread, worker.errorThread);
            }
            finally
            {
                // NotifyStop comes before Stop(true); the asserts after the finally block need
                // willExit set and OnClose called.
                mgr.NotifyStop();
                mgr.Stop(true);
            }
            Assert.True(worker.willExit);
            Assert.True(worker.closed.WaitOne(0));
        }

        [Fact]
        public void TasksQueuedBeforeStartRunOnceStarted()
        {
            // No worker creator is passed here; the 50 ms wait shows that tasks added before Start
            // are only held, not run.
            TaskMgr mgr = new TaskMgr(null, 1, 4);
            RecordTask a = new RecordTask();
            RecordTask b = new RecordTask();
            mgr.AddTask(a);
            mgr.AddTask(b);
            Assert.False(a.done.WaitOne(50));

            mgr.Start();
            try
            {
                Assert.True(a.done.WaitOne(10000));
                Assert.True(b.done.WaitOne(10000));
            }
            finally
            {
                mgr.Stop(true);
            }
        }
    }
}
