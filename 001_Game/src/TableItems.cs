using System.Collections;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The rows of a table in file order, read like an array (Length, index) and walked by foreach
    /// with typed rows.
    /// </summary>
    public class TableItems<T> : IEnumerable<T>
    {
        private List<T> mList;

        internal TableItems(List<T> list)
        {
            mList = list;
        }

        public int Length { get { return mList.Count; } }

        public T this[int index] { get { return mList[index]; } }

        public List<T>.Enumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }
}
