using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Lends arrays of one fixed length. Pop reuses a returned array or makes a new one; Push keeps
    /// at most maxCount arrays and lets the rest go. Safe to use from several threads.
    /// </summary>
    public class ArrayPool<T> : IArrayPool<T>
    {
        /// <summary>
        /// The shared empty array.
        /// </summary>
        public static readonly T[] zero = new T[0];

        private int mArraySize;
        private int mMaxCount;
        private Stack<T[]> mArrays = new Stack<T[]>();

        public ArrayPool(int arraySize, int maxCount)
        {
            mArraySize = arraySize;
            mMaxCount = maxCount;
        }

        public T[] Pop()
        {
            lock (mArrays)
            {
                if (mArrays.Count > 0)
                    return mArrays.Pop();
            }
            return new T[mArraySize];
        }

        public void Push(T[] t)
        {
            lock (mArrays)
            {
                if (mArrays.Count < mMaxCount)
                    mArrays.Push(t);
            }
        }
    }
}
