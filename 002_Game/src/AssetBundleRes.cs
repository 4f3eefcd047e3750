/*
 * Wraps one AssetBundle with a reference count that starts at 1 for its creator. Create loads at
 * once, either from the bundle it is given or from the file path that _ResourceMgr produces for
 * the item. CreateAsync loads at once when that file exists; otherwise it queues a download task
 * and loads the file when the task reports success (a failed download leaves the bundle null). The
 * complete flag and OnLoadEnd let other callers wait on a pending load. AssetBundleMgr calls
 * Destroy once the count reaches zero.
 */
using UnityEngine;
using System.IO;
using System;

namespace Game
{
    public class AssetBundleRes
    {
        public AssetBundleItem resItem;
        private int refCount = 1;
        public AssetBundle bundle { get; protected set; }
        public bool complete = false;
        public Action<AssetBundleRes> OnLoadEnd;
        public void AddRef()
        {
            ++refCount;
        }

        public void SubRef()
        {
            --refCount;
        }

        /// <summary>
        /// Becomes true once SubRef has been called once for the creator and once for each AddRef.
        /// </summary>
        public bool noUse
        {
            get
            {
                return refCount <= 0;
            }
        }

        /// <summary>
        /// 异步下载
        /// </summary>
        public static AssetBundleRes CreateAsync(AssetBundleItem _item, Action<AssetBundleRes> _onFinish)
        {
            AssetBundleRes bundleRes = new AssetBundleRes();
            bundleRes.refCount = 1;
            bundleRes.resItem = _item;
            String abPath = _ResourceMgr.singleton.ProductBundlePathByAssetBundle(_item.data);
            if (File.Exists(abPath))
            {
                bundleRes.bundle = AssetBundle.LoadFromFile(abPath);
                bundleRes.complete = true;
                // No one can have subscribed to OnLoadEnd yet on this path, because the object was
                // created in this call. The result is already complete when it returns.
                if (_onFinish != null)
                {
                    if (bundleRes.OnLoadEnd != null)
                    {
                        bundleRes.OnLoadEnd(bundleRes);
                    }
                    _onFinish(bundleRes);
                }
            }
            else
            {
                GameMain.singleton.taskMgr.AddTask(new DownloadMgr.DownloadToFileTask()
                { bundle = _item.data, onFinish = (AssetBundleData bundleData, bool success) => {

                    // The load from abPath is deferred through AddRun. OnLoadEnd subscribers are
                    // then notified before _onFinish.
                    MainLogic.singleton.AddRun(() =>
                    {
                        if (_onFinish != null)
                        {
                            bundleRes.complete = true;
                            if (success)
                                bundleRes.bundle = AssetBundle.LoadFromFile(abPath);
                            if (bundleRes.OnLoadEnd != null)
                            {
                                bundleRes.OnLoadEnd(bundleRes);
                            }
                            _onFinish(bundleRes);
                        }
                    });
                } }
                );
            }
            return bundleRes;
        }

        public static AssetBundleRes Create(AssetBundleItem _item, AssetBundle _bundle)
        {
            AssetBundleRes bundleRes = new AssetBundleRes();
            bundleRes.refCount = 1;
            bundleRes.resItem = _item;
            if (_bundle == null)
            {
                String abPath = _ResourceMgr.singleton.ProductBundlePathByAssetBundle(_item.data);
                bundleRes.bundle = AssetBundle.LoadFromFile(abPath);
            }
            else
            {
                bundleRes.bundle = _bundle;
            }

            // A missing file or a failed load leaves bundle null. The error is only logged, and
            // the object is still returned.
            if (bundleRes.bundle == null)
            {
                MyLog.LogError("load bundle error!var:{0},name:{1}", _item.data.ver, _item.data.name);
            }
            return bundleRes;
        }

        public void Destroy()
        {
            if (bundle)
            {
                // Unload(false) frees the bundle but keeps alive any assets already loaded from
                // it.
                bundle.Unload(false);
                bundle = null;
            }
        }
    }
}
