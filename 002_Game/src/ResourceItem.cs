/*
 * Links bundle metadata to the assets inside each bundle. AssetBundleItem pairs an AssetBundleData
 * with the items it depends on. ResourceItem names one asset, either inside a bundle or by path
 * alone; a path-only item has no bundle and never counts as downloaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
namespace Game
{  
    //ab包的描述信息
    public class AssetBundleItem
    {
        public AssetBundleData data;
        public List<AssetBundleItem> depends = new List<AssetBundleItem>();
    }

    public class ResourceItem
    {
        private string mAssetName;
        private string mAssetFullName;
        private AssetBundleItem bundleData;
        public bool nativeRes;
        public ResourceItem(AssetBundleItem _bundleData, string _assetFullName)
        {
            bundleData = _bundleData;
            // ChangeExtension with an empty extension keeps the dot, so "ui/a.prefab" becomes
            // "ui/a.". The next step trims it to "ui/a", while the full name keeps ".prefab".
            string tp = Path.ChangeExtension(_assetFullName, string.Empty);
            if (tp.EndsWith("."))
            {
                tp = tp.Substring(0, tp.Length-1);
            }
            mAssetName = tp;
            mAssetFullName = _assetFullName;
        }

        public ResourceItem(string _path)
        {
            mAssetName = _path;
            mAssetFullName = _path;
        }

        public AssetBundleItem bundle
        {
            get
            {
                return bundleData;
            }
        }

        public bool isDonwload
        {
            get
            {
                return bundleData != null&&bundleData.data.download;
            }
        }
        public string assetName
        {
            get
            {
                return mAssetName;
            }
        }

        public string assetFullName
        {
            get
            {
                return mAssetFullName;
            }
        }
    }
}
