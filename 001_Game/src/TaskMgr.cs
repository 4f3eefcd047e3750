using System;
using System.Collections.Generic;
using System.Threading;

namespace Game
{
    /// <summary>
    /// Runs ITasks on worker threads. Start starts minWorker threads, each with its own IWorker
    /// from the creater (a plain one that logs errors when the creater is null); AddTask starts one
    /// more, up to maxWorker, when no thread is free. A worker thread calls OnProUpdate and then
    /// the task's Run; the end of the task is handed back to the main thread, where Update calls
    /// OnExcTaskError if Run threw and then OnAfterUpdate. An error outside any task reaches
    /// OnError there too. NotifyStop asks every thread to end after its current task; Stop also
    /// drops the waiting tasks and, when asked, waits for the threads to end.
    /// </summary>
    public class TaskMgr
    {
        private class TaskEnd
        {
            public IWorker worker;
            public ITask task;
            public Exception error;
            public string name;
        }

        private class Worker : IWorker
        {
            public bool willExit { get; set; }

            public object data { get; set; }

            public void OnClose()
            {
            }

            public void OnProUpdate()
            {
            }

            public void OnAfterUpdate()
            {
            }

            public void OnExcTaskError(ITask task, Exception e)
            {
                MyLog.LogError("task {0} error:{1}", task, e);
            }

            public void OnError(string name, Exception e)
            {
                MyLog.LogError("task worker {0} error:{1}", name, e);
            }
        }

        private IWorkerCreater mCreater;
        private int mMinWorker;
        private int mMaxWorker;
        private bool mStarted = false;
        private bool mStop = false;
        private int mIdleCount = 0;
        private object mLock = new object();
        private Queue<ITask> mTasks = new Queue<ITask>();
        private List<IWorker> mWorkers = new List<IWorker>();
        private List<Thread> mThreads = new List<Thread>();
        private ThreadSafeQueue<TaskEnd> mEnds = new ThreadSafeQueue<TaskEnd>();

        public TaskMgr(IWorkerCreater creater, int minWorker, int maxWorker)
        {
            mCreater = creater;
            mMinWorker = minWorker;
            mMaxWorker = maxWorker;
        }

        public void Start()
        {
            lock (mLock)
            {
                mStarted = true;
                mStop = false;
                while (mThreads.Count < mMinWorker)
                    StartWorker();
            }
        }

        public void AddTask(ITask task)
        {
            lock (mLock)
            {
                mTasks.Enqueue(task);
                if (mStarted && !mStop && mIdleCount == 0 && mThreads.Count < mMaxWorker)
                    StartWorker();
                else
                    Monitor.Pulse(mLock);
            }
        }

        /// <summary>
        /// Call on the main thread each frame.
        /// </summary>
        public void Update()
        {
            mEnds.ProcessDatas(ProcessEnds);
        }

        public void NotifyStop()
        {
            lock (mLock)
            {
                mStop = true;
                foreach (IWorker worker in mWorkers)
                    worker.willExit = true;
                Monitor.PulseAll(mLock);
            }
        }

        public void Stop(bool waitExit)
        {
            NotifyStop();
            Thread[] threads;
            lock (mLock)
            {
                mTasks.Clear();
                threads = mThreads.ToArray();
                mThreads.Clear();
                mWorkers.Clear();
                mStarted = false;
            }
            if (waitExit)
            {
                foreach (Thread thread in threads)
                    thread.Join();
            }
        }

        // Called with mLock held.
        private void StartWorker()
        {
            IWorker worker = mCreater != null ? mCreater.Create() : new Worker();
            Thread thread = new Thread(RunWorker);
            thread.Name = "TaskMgr.Worker" + mThreads.Count;
            thread.IsBackground = true;
            mWorkers.Add(worker);
            mThreads.Add(thread);
            thread.Start(worker);
        }

        private void RunWorker(object obj)
        {
            IWorker worker = (IWorker)obj;
            try
            {
                while (true)
                {
                    ITask task;
                    lock (mLock)
                    {
                        while (mTasks.Count == 0 && !worker.willExit)
                        {
                            mIdleCount++;
                            Monitor.Wait(mLock);
                            mIdleCount--;
                        }
                        if (worker.willExit)
                            break;
                        task = mTasks.Dequeue();
                    }

                    TaskEnd end = new TaskEnd();
                    end.worker = worker;
                    end.task = task;
                    try
                    {
                        worker.OnProUpdate();
                        task.Run(worker);
                    }
                    catch (Exception e)
                    {
                        end.error = e;
                    }
                    mEnds.AddData(end);
                }
                worker.OnClose();
            }
            catch (Exception e)
            {
                TaskEnd end = new TaskEnd();
                end.worker = worker;
                end.error = e;
                end.name = Thread.CurrentThread.Name;
                mEnds.AddData(end);
            }
        }

        private static void ProcessEnds(Queue<TaskEnd> ends)
        {
            while (ends.Count > 0)
            {
                TaskEnd end = ends.Dequeue();
                if (end.task == null)
                {
                    end.worker.OnError(end.name, end.error);
                    continue;
                }
                if (end.error != null)
                    end.worker.OnExcTaskError(end.task, end.error);
                end.worker.OnAfterUpdate();
            }
        }
    }
}
