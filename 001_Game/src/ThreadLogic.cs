using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Lets any thread queue work for the logic thread: AddRun only queues the action, and the
    /// logic thread runs everything queued so far, in order, when it calls UpdateRun. An action
    /// added while UpdateRun runs waits for the next UpdateRun.
    /// </summary>
    public class ThreadLogic
    {
        private ThreadSafeQueue<Action> mRuns = new ThreadSafeQueue<Action>();

        public void AddRun(Action run)
        {
            mRuns.AddData(run);
        }

        public void UpdateRun()
        {
            mRuns.ProcessDatas(RunAll);
        }

        private static void RunAll(Queue<Action> runs)
        {
            while (runs.Count > 0)
            {
                Action run = runs.Dequeue();
                try
                {
                    run();
                }
                catch (Exception ex)
                {
                    MyLog.LogError("thread logic run error:{0},{1}", run, ex);
                }
            }
        }

        public void Clear()
        {
            mRuns.Clear();
        }
    }
}
