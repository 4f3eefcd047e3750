namespace Game
{
    /// <summary>
    /// Base of a process-wide instance: the constructor stores the new object as singleton, so the
    /// last one built wins, and ClearSingleton drops it again. No new() constraint, so an abstract
    /// class such as TableBaseMgr can be the T of its subclasses.
    /// </summary>
    public class Singleton<T> : ISingleton where T : class
    {
        private static T s_singleton;

        public static T singleton { get { return s_singleton; } }

        protected Singleton()
        {
            s_singleton = this as T;
        }

        public virtual void ClearSingleton()
        {
            s_singleton = null;
        }
    }
}
