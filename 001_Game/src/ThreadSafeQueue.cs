using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Any thread adds; one thread (the main one) takes everything added so far in ProcessDatas.
    /// Two queues swap under the lock, so the handler runs outside it and adders never wait on it.
    /// </summary>
    public class ThreadSafeQueue<T>
    {
        private object mLock = new object();
        private Queue<T> mAddQueue = new Queue<T>();
        private Queue<T> mProcessQueue = new Queue<T>();

        public int dataCount
        {
            get
            {
                lock (mLock)
                {
                    return mAddQueue.Count + mProcessQueue.Count;
                }
            }
        }

        /// <summary>
        /// Returns the number of items now waiting to be processed.
        /// </summary>
        public int AddData(T data)
        {
            lock (mLock)
            {
                mAddQueue.Enqueue(data);
                return mAddQueue.Count + mProcessQueue.Count;
            }
        }

        /// <summary>
        /// Hands the waiting items, oldest first, to the handler. Items the handler leaves in the
        /// queue stay ahead of newer ones for the next call.
        /// </summary>
        public void ProcessDatas(Action<Queue<T>> process)
        {
            Queue<T> datas;
            lock (mLock)
            {
                datas = mProcessQueue;
                while (mAddQueue.Count > 0)
                    datas.Enqueue(mAddQueue.Dequeue());
            }
            process(datas);
        }

        public void Clear()
        {
            lock (mLock)
            {
                mAddQueue.Clear();
                mProcessQueue.Clear();
            }
        }
    }
}
