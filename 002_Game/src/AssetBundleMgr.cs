/*
 * Shares AssetBundleRes objects by bundle name so that each bundle is loaded only once. Create and
 * CreateAsync return or reuse the entry for an item's name. Release drops one reference, and when
 * none remain it unloads the bundle and forgets the entry. Clear unloads everything regardless of
 * reference counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game
{
    public class AssetBundleMgr
    {
        Dictionary< String, AssetBundleRes> mAssetBundles = new Dictionary<String, AssetBundleRes>();
        public AssetBundleMgr()
        {

        }

        public AssetBundleRes Create(AssetBundleItem _item, AssetBundle bundle = null)
        {
            AssetBundleRes res;
            mAssetBundles.TryGetValue(_item.data.name, out res);
            if (res != null)
            {
                // A repeated request adds a reference, so every Create needs its own matching
                // Release.
                res.AddRef();
                return res;
            }
            res = AssetBundleRes.Create(_item,bundle);
            mAssetBundles[_item.data.name]= res;
            return res;
        }

     
        /// <summary>
        /// 该函数得操作放在主线程
        /// </summary>
        public void CreateAsync(AssetBundleItem _item, Action<AssetBundleRes> callBack)
        {
            AssetBundleRes res;
            mAssetBundles.TryGetValue(_item.data.name, out res);
            if (res != null)
            {
                // A reused entry gets an extra reference here. If it is unfinished, the callback
                // is queued on OnLoadEnd; if it is finished, the callback runs at once.
                res.AddRef();
                if (res.complete == false)
                {
                    res.OnLoadEnd += callBack;
                }
                else if (callBack != null)
                {
                    callBack(res);
                }
                return ;
            }
           
            // The entry is stored right away, before any download finishes. Later requests for the
            // same name then find the pending entry instead of starting a second load. A failed
            // download is forgotten, so a later request downloads it again.
            mAssetBundles[_item.data.name] = AssetBundleRes.CreateAsync(_item,(AssetBundleRes resInfo)=> {

                if (resInfo.bundle == null && Find(_item) == resInfo)
                    mAssetBundles.Remove(_item.data.name);
                if (callBack != null) callBack(resInfo);
            });
            return ;
        }

        public AssetBundleRes Find(AssetBundleItem _item)
        {
            AssetBundleRes res;
            mAssetBundles.TryGetValue(_item.data.name,out res);
            if (res != null)
            {
                return res;
            }
            return null;
        }

        public void Release(AssetBundleRes info)
        {
            info.SubRef();
            if(info.noUse)
            {
                info.Destroy();
                if (Find(info.resItem) == info)
                    mAssetBundles.Remove(info.resItem.data.name);
            }
        }

        public void Clear()
        {
            foreach (var v in mAssetBundles.Values)
            {
                v.Destroy();
            }
            mAssetBundles.Clear();
        }
    }

}
