using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Any thread adds; the processing thread takes the whole block of items added so far and runs
    /// the handler on each, oldest first. Two lists of the given capacity swap under the lock.
    /// </summary>
    public class ThreadSafeBlockQuere<T>
    {
        private object mLock = new object();
        private List<T> mAddList;
        private List<T> mProcessList;

        public ThreadSafeBlockQuere(int capacity)
        {
            mAddList = new List<T>(capacity);
            mProcessList = new List<T>(capacity);
        }

        public void Add(T data)
        {
            lock (mLock)
            {
                mAddList.Add(data);
            }
        }

        public void ProcessDatas(Action<T> process)
        {
            List<T> datas;
            lock (mLock)
            {
                datas = mAddList;
                mAddList = mProcessList;
                mProcessList = datas;
            }
            try
            {
                for (int i = 0; i < datas.Count; ++i)
                    process(datas[i]);
            }
            finally
            {
                datas.Clear();
            }
        }
    }
}
