using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Runs actions after a delay in seconds, counted in the frame time that TryUpdate is given
    /// each frame. Actions that come due in the same TryUpdate run in the order they were added.
    /// </summary>
    public class Invoker
    {
        /// <summary>
        /// The handle that Invoke returns; the same as global::Invoker.IInvoke, under the name
        /// Invoker.IInvoke as seen from inside namespace Game.
        /// </summary>
        public interface IInvoke : global::Invoker.IInvoke
        {
        }

        private class Item : IInvoke
        {
            public float time;
            public Action action;
            public bool cancel;

            public void Cancel()
            {
                cancel = true;
            }
        }

        private float mTime = 0;
        private List<Item> mItems = new List<Item>();
        private List<Item> mRuns = new List<Item>();

        public IInvoke Invoke(float delay, Action action)
        {
            Item item = new Item();
            item.time = mTime + delay;
            item.action = action;
            mItems.Add(item);
            return item;
        }

        public void TryUpdate(FrameTimer ft)
        {
            mTime += ft.deltaTime;

            int keep = 0;
            for (int i = 0; i < mItems.Count; ++i)
            {
                Item item = mItems[i];
                if (item.cancel)
                    continue;
                if (item.time <= mTime)
                    mRuns.Add(item);
                else
                    mItems[keep++] = item;
            }
            mItems.RemoveRange(keep, mItems.Count - keep);

            // An action may add, cancel or clear calls meanwhile.
            for (int i = 0; i < mRuns.Count; ++i)
            {
                Item item = mRuns[i];
                if (item.cancel)
                    continue;
                item.cancel = true;
                try
                {
                    item.action();
                }
                catch (Exception ex)
                {
                    MyLog.LogError("invoke error:{0},{1}", item.action, ex);
                }
            }
            mRuns.Clear();
        }

        /// <summary>
        /// Drops every call not yet run.
        /// </summary>
        public void Clrea()
        {
            mItems.Clear();
            mRuns.Clear();
        }
    }
}
