/*
 * Loads an asset that ships with the client through Resources, by the item's asset name. The
 * asynchronous form runs Resources.LoadAsync on a GameMain coroutine and reports through the
 * callbacks of BaseLoadInfo; a synchronous Load during that wait finishes the load at once.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class ResourceLoadInfo : BaseLoadInfo
    {
        public ResourceLoadInfo() : base()
        {
        }

        public ResourceType GetResourceType()
        {
            return ResourceType.ResourceType_Resource;
        }

        public override bool Load(ResourceItem item)
        {
            mResItem = item;
            if (mAssetObj == null)
                mAssetObj = Resources.Load(item.assetName);
            if (mAssetObj == null)
            {
                MyLog.Log("Not Exist Resource : {0}", item.assetName);
                mLoadedState = LoadState.Error;
                return false;
            }
            mLoadedState = LoadState.Loded;
            return true;
        }

        public override bool LoadAsync(ResourceItem item, _ResourceMgr.OnLoadEnd onLoadEnd)
        {
            mLoadAsync = true;
            mLoadedState = LoadState.Loding;
            mResItem = item;
            if (onLoadEnd != null)
                mOnLoadEnd += onLoadEnd;
            GameMain.singleton.AddCoroutine(_loadAsync(item));
            return true;
        }

        private IEnumerator _loadAsync(ResourceItem item)
        {
            ResourceRequest request = Resources.LoadAsync(item.assetName);
            yield return request;

            // A synchronous Load may already have finished the job while this waited.
            if (mLoadedState == LoadState.Loding)
            {
                mAssetObj = request.asset;
                if (mAssetObj == null)
                {
                    Debug.LogError("_loadAsync error!: " + item.assetName);
                    mLoadedState = LoadState.Error;
                }
                else
                {
                    mLoadedState = LoadState.Loded;
                }
            }
            OnLoadEnd();
        }

        public override void UnLoad()
        {
            mAssetObj = null;
        }
    }
}
