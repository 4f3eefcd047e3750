using System.Collections.Generic;

namespace Game.Collections
{
    /// <summary>
    /// Binary heap: Top and Pop give the item that the comparer ranks greatest. To get the smallest
    /// first, pass a comparer that compares in reverse, as TimeBaseMgr does.
    /// </summary>
    public class PriorityQueue<T>
    {
        private IComparer<T> mComparer;
        private List<T> mHeap = new List<T>();

        public PriorityQueue(IComparer<T> comparer)
        {
            mComparer = comparer;
        }

        public int Count
        {
            get { return mHeap.Count; }
        }

        public void Push(T item)
        {
            mHeap.Add(item);
            int child = mHeap.Count - 1;
            while (child > 0)
            {
                int parent = (child - 1) / 2;
                if (mComparer.Compare(mHeap[child], mHeap[parent]) <= 0)
                    break;
                Swap(child, parent);
                child = parent;
            }
        }

        public T Top()
        {
            return mHeap[0];
        }

        public T Pop()
        {
            T top = mHeap[0];
            int last = mHeap.Count - 1;
            mHeap[0] = mHeap[last];
            mHeap.RemoveAt(last);

            int parent = 0;
            while (true)
            {
                int greatest = parent;
                int left = parent * 2 + 1;
                int right = left + 1;
                if (left < mHeap.Count && mComparer.Compare(mHeap[left], mHeap[greatest]) > 0)
                    greatest = left;
                if (right < mHeap.Count && mComparer.Compare(mHeap[right], mHeap[greatest]) > 0)
                    greatest = right;
                if (greatest == parent)
                    break;
                Swap(parent, greatest);
                parent = greatest;
            }
            return top;
        }

        public void Clear()
        {
            mHeap.Clear();
        }

        private void Swap(int a, int b)
        {
            T t = mHeap[a];
            mHeap[a] = mHeap[b];
            mHeap[b] = t;
        }
    }
}
