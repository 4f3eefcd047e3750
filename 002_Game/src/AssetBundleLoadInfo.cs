using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Game {
    public class AssetBundleLoadInfo : BaseLoadInfo
    {
        private AssetBundleRequest mRequest = null;
        private AssetBundleRes mBundle = null;
        private List<AssetBundleRes> mDepend = null;

        public AssetBundleLoadInfo() : base()
        {

        }

        public ResourceType GetResourceType()
        {
            return ResourceType.ResourceType_AssetBundle;
        }

        byte[] getZipFileAllData()
        {
			throw new System.Exception ();
        }

        byte[] getBundleFileData(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
                return data;
            }
        }

        void LoadDepend(List<AssetBundleItem> _depends)
        {
            for (int i = 0; i < _depends.Count; i++)
            {
                AssetBundleItem item = _depends[i];
                AssetBundleRes res = _ResourceMgr.singleton.assetBundleMgr.Create(item);
                if (res == null)
                    continue;
                if (mDepend == null)
                    mDepend = new List<AssetBundleRes>();
                mDepend.Add(res);
            }
        }

        void LoadDependAsync(List<AssetBundleItem> _depends, Action callBack)
        {
            if(_depends.Count ==0)
            {
                if (callBack != null)
                    callBack();
                return;
            }
            
            for (int i = 0; i < _depends.Count; i++)
            {
                AssetBundleItem item = _depends[i];
				_ResourceMgr.singleton.assetBundleMgr.CreateAsync(item, (res) =>
                {
                    if (mDepend == null)
                        mDepend = new List<AssetBundleRes>();
                    mDepend.Add(res);
                    if (mDepend.Count == _depends.Count)
                    {
                        if (callBack != null)
                            callBack();
                    }
                });
            }
        }

        public override bool Load(ResourceItem item)
        {
            mResItem = item;

            if (mBundle == null)
            {
                LoadDepend(item.bundle.depends);

					mBundle = _ResourceMgr.singleton.assetBundleMgr.Create(item.bundle);
            }

            if (mBundle == null || mBundle.bundle == null)
            {
                MyLog.Log("Not Exist AssetBundle File : " + item.assetFullName);
                mLoadedState = LoadState.Error;
                return false;
            }

            string assetName = Path.GetFileName(item.assetFullName);
            mAssetObj = mBundle.bundle.LoadAsset(assetName);
            if (mAssetObj == null)
            {
                MyLog.Log("load asset error! {0}", assetName);
                mLoadedState = LoadState.Error;
                return false;
            }

            mLoadedState = LoadState.Loded;
            return mAssetObj != null;
        }

		public override bool LoadAsync(ResourceItem item, _ResourceMgr.OnLoadEnd onLoadEnd) {
            mLoadAsync = true;
            mLoadedState = LoadState.Loding;
            mResItem = item;

            if (mBundle == null) {

                _ResourceMgr.singleton.assetBundleMgr.CreateAsync(item.bundle,
                    (resmBudle)=>{
                        LoadDependAsync(item.bundle.depends, ()=>{
                            mBundle = resmBudle;
                        
                            if (mBundle == null || mBundle.bundle == null) {
                                if (onLoadEnd != null)
                                    onLoadEnd(null);

                                mLoadedState = LoadState.Error;
                                Debug.LogError("Async Load AssetBundle Fail!");
                                return;
                            }
                            if (onLoadEnd != null)
                                mOnLoadEnd += onLoadEnd;
                            
                            string assetName = Path.GetFileName(item.assetFullName);
                            mRequest = mBundle.bundle.LoadAssetAsync(assetName);
                            if (mRequest == null) {
                                Debug.LogError("_loadAsync error!: load " + item.assetFullName);
                                OnLoadEnd();
                                mLoadedState = LoadState.Error;
                            }
                            
                            GameMain.singleton.AddCoroutine(_loadAsync(item));
                        });
                    });
            }

            return true;
        }

        private IEnumerator _loadAsync(ResourceItem item) {
            if (mRequest == null) {
                Debug.LogError("_loadAsync error!: load " + item.assetName);
                OnLoadEnd();
                mLoadedState = LoadState.Error;
                yield break;
            }

            yield return mRequest;

            if (mAssetObj == null) {
                if (mRequest != null)
                    mAssetObj = mRequest.asset;

                if (mAssetObj == null) {
                    Debug.LogError("_loadAsync error!: " + item.assetName);
                    OnLoadEnd();
                    mLoadedState = LoadState.Error;
                    yield break;
                }
            }

            mRequest = null;

            mLoadedState = LoadState.Loded;
            OnLoadEnd();
        }

        public override void UnLoad()
        {
            if (mDepend != null)
            {
                if (_ResourceMgr.singleton != null)
                {
                    foreach (var dependeBundle in mDepend)
                    {
                        _ResourceMgr.singleton.assetBundleMgr.Release(dependeBundle);
                    }
                }
                mDepend = null;
            }

            if (mAssetObj != null)
            {
                mAssetObj = null;
            }

            if (mBundle != null)
            {
                if (_ResourceMgr.singleton != null)
                    _ResourceMgr.singleton.assetBundleMgr.Release(mBundle);
                mBundle = null;
            }

            mRequest = null;
        }

    }
}
