/*
 * Central asset loader that turns asset paths into ResourceItem descriptors and reference-counted
 * BaseLoadInfo objects. Init builds the descriptor map and bundle dependency links from a
 * downloaded bundle list. The ResourceLoad and ResourceLoadAsync overloads then reuse a cached
 * BaseLoadInfo from mResourceObjects when one exists, adding a reference, or create one, choosing
 * an asset-bundle or plain resource loader per item. UnLoadResource drops one reference and
 * unloads only when the info reports noUse, while ClearAllResource unloads everything at once.
 * Path-based async loads also track pending paths so a loading screen stays open until the last
 * one finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class _ResourceMgr : Singleton<_ResourceMgr>
    {
        /// <summary>
        /// Platform folder names, assigned in the static constructor; only sAndroid is read in this
        /// class.
        /// </summary>
        public static string sPC;
        public static string sAndroid;
        public static string sIOS;
        /// <summary>
        /// Loaded or loading assets keyed by their ResourceItem.assetName; entries are added on
        /// load and removed on unload.
        /// </summary>
        private Dictionary<string, BaseLoadInfo> mResourceObjects;
        private string mBundleRootPath;
        /// <summary>
        /// Descriptors by path or asset name; Init fills it from the bundle list, and
        /// FindResourceItem adds plain entries for any path it hasn't seen.
        /// </summary>
        private Dictionary<string, ResourceItem> mAdapterList;
        private AssetBundleMgr mAssetBundleMgr;
        /// <summary>
        /// Paths of string-based async loads still pending; while it is non-empty, curhandle holds
        /// the open loading screen.
        /// </summary>
        private List<string> downLoadPath;
        private Game.UI.LoadHandel curhandle;
        
        static _ResourceMgr()
        {
            Game._ResourceMgr.sAndroid = "Android";
            Game._ResourceMgr.sIOS = "IOS";
            Game._ResourceMgr.sPC = "PC";
            return;
        }
        
        /// <summary>
        /// The bundle root is fixed here and can be replaced later with SetBigVersionName.
        /// </summary>
        public _ResourceMgr(string BigVersionName)
        {
            this.mResourceObjects = new Dictionary<string, BaseLoadInfo>();
            this.mAdapterList = new Dictionary<string, ResourceItem>();
            this.mAssetBundleMgr = new AssetBundleMgr();
            this.mBundleRootPath = ProductBundleRootPathByBigVersionName(BigVersionName);
            return;
        }

        public AssetBundleMgr assetBundleMgr
        {
            get
            {
                return this.mAssetBundleMgr;
            }
        }
        
        public string bundleRootPath
        {
            get
            {
                return this.mBundleRootPath;
            }
        }
        
        /// <summary>
        /// Creates and caches a descriptor for an unknown path, so repeated calls return the same
        /// ResourceItem; after Init, bundle assets are found here by asset name.
        /// </summary>
        public ResourceItem FindResourceItem(string path)
        {
            ResourceItem item;
            if (this.mAdapterList.TryGetValue(path, out item))
            {
                return item;
            }
            
            item = new ResourceItem(path);
            this.mAdapterList.Add(path, item);
            return item;
        }

        /// <summary>
        /// Returns the Android name on every platform, so all bundle paths use the Android folder.
        /// </summary>
        public static string GetPlatformName ()
        {
            return _ResourceMgr.sAndroid;
        }

        public static int GetPlatformNameId ()
        {
            return 2;
        }
        
        /// <summary>
        /// Unloads every cached resource after the base clean-up.
        /// </summary>
        public override void ClearSingleton()
        {
            base.ClearSingleton();
            this.ClearAllResource();
            return;
        }
        
        public void SetBigVersionName(string BigVersionName)
        {
            this.mBundleRootPath = ProductBundleRootPathByBigVersionName(BigVersionName);
            return;
        }
        
        /// <summary>
        /// With persistentDataPath P, a null or empty name gives "P/Android/" and the name X gives
        /// "P/X/Android/"; both end with a slash, so the methods below append directly.
        /// </summary>
        public static string ProductBundleRootPathByBigVersionName(string BigVersionName)
        {
            if (string.IsNullOrEmpty(BigVersionName))
            {
                return string.Format("{0}/{1}/", UnityEngine.Application.persistentDataPath, _ResourceMgr.GetPlatformName());
            }
            
            return string.Format("{0}/{1}/{2}/", new object[]{
                UnityEngine.Application.persistentDataPath,
                BigVersionName,
               _ResourceMgr.GetPlatformName()
            });
        }
        
        /// <summary>
        /// Root plus version folder: root "R/" and version "3" give "R/3/".
        /// </summary>
        public string ProductBundlePathByVersion(string version)
        {
            return string.Format("{0}{1}/", this.bundleRootPath, version);
        }
        
        /// <summary>
        /// Full bundle file path from root, the bundle's ver folder, its name and cBundleExtension,
        /// e.g. "R/" + "3/" + "ui" + extension.
        /// </summary>
        public string ProductBundlePathByAssetBundle(AssetBundleData bundle)
        {
            return string.Format("{0}{1}/{2}{3}", new object[]{
                this.bundleRootPath,
                bundle.ver,
                bundle.name,
                AssetBundleDatas.cBundleExtension
            });
        }
        
        /// <summary>
        /// Rebuilds the descriptor map from a bundle list in two passes: first every bundle flagged
        /// download gets an AssetBundleItem and each of its assets a ResourceItem, then each
        /// bundle's depends ids are resolved to those items. Only mAdapterList is cleared;
        /// resources already loaded in mResourceObjects stay. Returns true even when warnings or
        /// errors were logged.
        /// </summary>
        public bool Init(AssetBundleDatas fileListTable)
        {
            this.mAdapterList.Clear();
            var bundleItems = new Dictionary<int, AssetBundleItem>();
            using (var bundleEnum = fileListTable.bundles.GetEnumerator()) {
                while (bundleEnum.MoveNext()) {
                    var bundle = bundleEnum.Current;
                    // Bundles not flagged download are skipped, so their assets fall back to plain
                    // descriptors from FindResourceItem and they cannot serve as dependencies.
                    if (!bundle.download)
                        continue;
                    
                    AssetBundleItem bundleItem = new AssetBundleItem();
                    bundleItem.data = bundle;
                    // A later bundle with the same id replaces the earlier one in this map.
                    bundleItems[bundle.id] = bundleItem;
                    using (var assetEnum = bundle.Assets.GetEnumerator()) {
                        while (assetEnum.MoveNext()) {
                            var asset = assetEnum.Current;
                            ResourceItem resourceItem = new ResourceItem(bundleItem, asset);
                            // The first bundle that registers an asset name keeps it; later
                            // duplicates are only logged as warnings.
                            if (!this.mAdapterList.ContainsKey(resourceItem.assetName)) {
                                this.mAdapterList.Add(resourceItem.assetName, resourceItem);
                            }
                            else {
                                object[] args = {
                                asset,
                                bundleItem.data.id
                                };
                                MyLog.LogWarning("asset add error!name:{0}, id:{1}", args);
                            }
                        }
                    }
                }
            }
            
            using (var itemEnum = bundleItems.Values.GetEnumerator()) {
                while (itemEnum.MoveNext()) {
                    var bundleItem = itemEnum.Current;
                    if (!bundleItem.data.download)
                        continue;
                    
                    // Dependencies are looked up among the downloaded bundles only; an id with no
                    // match is logged and left out of depends.
                    using (var dependEnum = bundleItem.data.depends.GetEnumerator()) {
                        while (dependEnum.MoveNext()) {
                            var dependId = dependEnum.Current;
                            if (bundleItems.ContainsKey(dependId)) {
                                bundleItem.depends.Add(bundleItems[dependId]);
                            }
                            else {
                                object[] args = {
                                bundleItem.data.name,
                                dependId
                                };
                                MyLog.LogError("not find {0} depend error! id:{1}", args);
                            }
                        }
                    }
                }
            }
            
            return true;
        }
        
        /// <summary>
        /// Synchronous load: a cached info gets a reference added and is returned, and one still in
        /// the Loding state first has Load called on it again with its own resourceItem. Uncached
        /// items go to ResourceLoadImp.
        /// </summary>
        public BaseLoadInfo ResourceLoad(ResourceItem item)
        {
            BaseLoadInfo loadInfo = this.FindLoadedImp(item);
            if (loadInfo == null)
            {
                return this.ResourceLoadImp(item);
            }
            
            if (loadInfo.loadState == BaseLoadInfo.LoadState.Loding)
                loadInfo.Load(loadInfo.resourceItem);
            
            loadInfo.AddRef();
            return loadInfo;
        }
        
        /// <summary>
        /// Same as the ResourceItem overload, but the cache is searched by path and
        /// FindResourceItem is called only on a cache miss.
        /// </summary>
        public BaseLoadInfo ResourceLoad(string path)
        {
            BaseLoadInfo loadInfo = this.FindLoadedImp(path);
            if (loadInfo == null)
            {
                ResourceItem item = this.FindResourceItem(path);
                return this.ResourceLoadImp(item);
            }

            if (loadInfo.loadState == BaseLoadInfo.LoadState.Loding)
                loadInfo.Load(loadInfo.resourceItem);
            
            loadInfo.AddRef();
            return loadInfo;
        }
        
        /// <summary>
        /// Async load: a cached info gets a reference added; if it is still Loding, the callback is
        /// queued with WaitLoadAsync, otherwise it runs before this method returns. A null callback
        /// just returns the info.
        /// </summary>
        public BaseLoadInfo ResourceLoadAsync(ResourceItem item, OnLoadEnd onLoadEnd)
        {
            BaseLoadInfo loadInfo  = this.FindLoadedImp(item);
            if (loadInfo == null)
                return ResourceLoadAsyncImp(item, onLoadEnd);

            loadInfo.AddRef();
            var loadState = loadInfo.loadState;
            switch (loadState)
            {
                case BaseLoadInfo.LoadState.Loding:
                {
                    if (onLoadEnd == null) {
                        return loadInfo;
                    }
                    
                    loadInfo.WaitLoadAsync(onLoadEnd);
                    break;
                }
                default:
                {
                    if (onLoadEnd == null) {
                        return loadInfo;
                    }
                    
                    onLoadEnd(loadInfo);
                    break;
                }
            }
            
            return loadInfo;
        }
        
        /// <summary>
        /// Adds the path once, ignoring duplicates, and opens the loading screen only when none is
        /// open, so overlapping loads share one screen.
        /// </summary>
        private void AddDownloadTaskLXY(string path)
        {
            if (downLoadPath == null)
                downLoadPath = new List<string>();

            if (!downLoadPath.Contains(path))
                downLoadPath.Add(path);

            if (this.curhandle == null)
                this.curhandle = Singleton<Game.UI.LoadingUIMgr>.singleton.Open();
        }
        
        /// <summary>
        /// Removing the last pending path closes the loading screen and clears curhandle; paths not
        /// in the list are ignored.
        /// </summary>
        private void CompleteDownLoadTaskLXY(string path)
        {
            if (downLoadPath == null)
                downLoadPath = new List<string>();

            if (downLoadPath.Contains(path))
                downLoadPath.Remove(path);

            if (downLoadPath.Count == 0 && this.curhandle != null)
            {
                this.curhandle.Close();
                this.curhandle = null;
            }
        }
        
        /// <summary>
        /// Path-based async load that also drives the loading screen: the path is registered as
        /// pending first, and the wrapper marks it complete before forwarding to the caller's
        /// callback. For an already loaded asset the wrapper runs synchronously, so the screen can
        /// open and close within this call.
        /// </summary>
        public BaseLoadInfo ResourceLoadAsync(string path, OnLoadEnd _onLoadEnd)
        {
            BaseLoadInfo loadInfo  = this.FindLoadedImp(path);
            // Called even on a cache hit, so an unseen path always gets a descriptor entry.
            ResourceItem item = this.FindResourceItem(path);
            this.AddDownloadTaskLXY(path);
            OnLoadEnd onLoadEndWrapper = delegate (BaseLoadInfo obj) {
                this.CompleteDownLoadTaskLXY(path);
                if (_onLoadEnd != null) {
                    _onLoadEnd(obj);
                }
            };
            if (loadInfo == null)
            {
                return this.ResourceLoadAsyncImp(item, onLoadEndWrapper);
            }
            
            loadInfo.AddRef();
            switch (loadInfo.loadState)
            {
                case BaseLoadInfo.LoadState.Loding:
                {
                    if (onLoadEndWrapper == null) {
                        return loadInfo;
                    }
                    
                    loadInfo.WaitLoadAsync(onLoadEndWrapper);
                    break;
                }
                default:
                {
                    if (onLoadEndWrapper == null) {
                        return loadInfo;
                    }
                    
                    onLoadEndWrapper(loadInfo);
                    break;
                }
            }
            
            return loadInfo;
        }
        
        /// <summary>
        /// Debug dump of each cached key with its refCount.
        /// </summary>
        public void outPutObject()
        {
            Debug.Log("outPutObject. begin");
            using (var resourceEnum = this.mResourceObjects.GetEnumerator()) {
                while (resourceEnum.MoveNext()) {
                    var pair = resourceEnum.Current;
                    object[] args = {
                    pair.Key,
                    pair.Value.refCount
                };
                    Debug.Log(string.Format("res.{0} , noUse = {1}", args));
                }
            }
            
            Debug.Log("outPutObject. end");
            return;
        }
        
        /// <summary>
        /// Drops one reference; only when the info then reports noUse is it unloaded and removed
        /// from the cache under its path, and only then does this return true. A null info returns
        /// false.
        /// </summary>
        public bool UnLoadResource(BaseLoadInfo info)
        {
            if (info == null)
            {
                return false;
            }
            
            info.SubRef();
            if (info.noUse)
            {
                info.UnLoad();
                this.mResourceObjects.Remove(info.path);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Unknown paths return false without touching anything.
        /// </summary>
        public bool UnLoadResource(string path)
        {
            BaseLoadInfo loadInfo;
            var found = this.mResourceObjects.TryGetValue(path, out loadInfo);
            if (!found)
            {
                return false;
            }
            
            return this.UnLoadResource(loadInfo);
        }
        
        /// <summary>
        /// Unloads every cached info regardless of its reference count, skipping null values, then
        /// empties the cache; descriptors in mAdapterList are kept.
        /// </summary>
        public void ClearAllResource()
        {
            using (var resourceEnum = this.mResourceObjects.GetEnumerator()) {
                while (resourceEnum.MoveNext()) {
                    var pair = resourceEnum.Current;
                    if (pair.Value == null) {
                        continue;
                    }
                    
                    pair.Value.UnLoad();
                }
            }
            
            this.mResourceObjects.Clear();
            return;
        }
        
        public BaseLoadInfo FindLoadInfo(string _path)
        {
            return this.FindLoadedImp(_path);
        }
        
        private BaseLoadInfo FindLoadedImp(ResourceItem item)
        {
            return this.FindLoadedImp(item.assetName);
        }

        /// <summary>
        /// A missing path gives null, which the load methods treat as a cache miss.
        /// </summary>
        private BaseLoadInfo FindLoadedImp(string path)
        {
            BaseLoadInfo loadInfo;
            var found = this.mResourceObjects.TryGetValue(path, out loadInfo);
            if (!found)
                return null;

            return loadInfo;
        }
        
        /// <summary>
        /// Chooses the loader by item.isDonwload: AssetBundleLoadInfo for downloaded items,
        /// ResourceLoadInfo otherwise. The info is cached only if Load succeeds; on failure null is
        /// returned and nothing is stored.
        /// </summary>
        private BaseLoadInfo ResourceLoadImp(ResourceItem item)
        {
            BaseLoadInfo loadInfo = null;
            
            if (item.isDonwload)
                loadInfo = new AssetBundleLoadInfo();
            else
                loadInfo = new ResourceLoadInfo();
            
            var loaded = loadInfo.Load(item);
            if (!loaded)
                return null;

            this.mResourceObjects.Add(item.assetName, loadInfo);
            return loadInfo;
        }
        
        private BaseLoadInfo ResourceLoadAsyncImp(ResourceItem item, OnLoadEnd onLoadEnd = null)
        {
            BaseLoadInfo loadInfo = null;
            
            if (item.isDonwload) {
                loadInfo = new AssetBundleLoadInfo();
            }
            else {
                loadInfo = new ResourceLoadInfo();
            }
            
            // A bundle flagged nativeRes forces the asset-bundle loader even when isDonwload is
            // false.
            if (item.bundle != null && item.bundle.data != null && item.bundle.data.nativeRes) {
                loadInfo = new AssetBundleLoadInfo();
            }
            
            // The info is cached before loading starts, so later requests for the same asset find
            // it in the Loding state and wait on it instead of starting a second load.
            this.mResourceObjects.Add(item.assetName, loadInfo);
            // A null info from the loader is dropped here and never reaches onLoadEnd.
            loadInfo.LoadAsync(item, delegate (BaseLoadInfo info) {
                if (info == null) {
                    return;
                }
                
                if (onLoadEnd == null) {
                    return;
                }
                
                onLoadEnd(info);
            } );
            
            return loadInfo;
        }
        /// <summary>
        /// Callback type for async loads; it receives the BaseLoadInfo that was loaded.
        /// </summary>
        public delegate void OnLoadEnd (BaseLoadInfo obj);
    }
}
