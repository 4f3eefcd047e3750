/*
 * One loaded asset as _ResourceMgr keeps it: the item it came from, its load state, the asset and
 * a reference count that starts at 1 for the first user. Subclasses do the loading; this base
 * keeps the callbacks of callers who wait for an asynchronous load and fires them once in
 * OnLoadEnd.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseLoadInfo
    {
        public enum LoadState
        {
            Loding,
            Loded,
            Error,
        }

        protected ResourceItem mResItem;
        protected LoadState mLoadedState = LoadState.Loding;
        protected Object mAssetObj;
        protected bool mLoadAsync;
        protected _ResourceMgr.OnLoadEnd mOnLoadEnd;
        int mRefCount = 1;

        public LoadState loadState { get { return mLoadedState; } }

        public ResourceItem resourceItem { get { return mResItem; } }

        /// <summary>
        /// The key _ResourceMgr files this load under.
        /// </summary>
        public string path { get { return mResItem != null ? mResItem.assetName : string.Empty; } }

        public int refCount { get { return mRefCount; } }

        public void AddRef()
        {
            ++mRefCount;
        }

        public void SubRef()
        {
            --mRefCount;
        }

        public bool noUse { get { return mRefCount <= 0; } }

        public abstract bool Load(ResourceItem item);

        public abstract bool LoadAsync(ResourceItem item, _ResourceMgr.OnLoadEnd onLoadEnd);

        public abstract void UnLoad();

        /// <summary>
        /// Queues the callback while the load is still running; once it has ended the callback
        /// runs at once.
        /// </summary>
        public void WaitLoadAsync(_ResourceMgr.OnLoadEnd onLoadEnd)
        {
            if (onLoadEnd == null)
                return;
            if (mLoadedState == LoadState.Loding)
                mOnLoadEnd += onLoadEnd;
            else
                onLoadEnd(this);
        }

        public Object GetResObject()
        {
            return mAssetObj;
        }

        /// <summary>
        /// Fires and forgets the queued callbacks, so each waiter is told once.
        /// </summary>
        protected void OnLoadEnd()
        {
            _ResourceMgr.OnLoadEnd onLoadEnd = mOnLoadEnd;
            mOnLoadEnd = null;
            if (onLoadEnd != null)
                onLoadEnd(this);
        }
    }
}
