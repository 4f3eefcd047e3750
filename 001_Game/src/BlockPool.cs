using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// One shared pool of T objects per type: Pop reuses a pushed object or makes a new one, Push
    /// gives one back. The caller resets the object before pushing it. Safe to use from several
    /// threads.
    /// </summary>
    public static class BlockPool<T> where T : new()
    {
        private static Stack<T> sItems = new Stack<T>();

        public static T Pop()
        {
            lock (sItems)
            {
                if (sItems.Count > 0)
                    return sItems.Pop();
            }
            return new T();
        }

        public static void Push(T t)
        {
            lock (sItems)
            {
                sItems.Push(t);
            }
        }
    }
}
