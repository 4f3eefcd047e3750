/*
 * The resources and instances one owner (a view, a scene, the global ResourceMgr) has taken. Each
 * path is loaded once per set through _ResourceMgr and counted by the set's users: explicit adds
 * and the instances made from it. Deleting the last user gives the load back to _ResourceMgr.
 * Instances are remembered with the resource they came from, so the set can destroy them with
 * the owner. ClearInstanceAndResource only forgets instances that are already destroyed (for
 * example by a scene change) and frees what they held; ClearAllInstanceAndResource and Destroy
 * destroy every instance and free everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ResourceSet : ResourceMgr.IResourceSet
    {
        public class ResourceInfo
        {
            public Object resObject;
            public BaseLoadInfo internalLoadInfo;
            public string path;
            public int refCount;
        }

        public delegate void OnLoadResEnd(ResourceInfo info);
        public delegate void OnObjectLoadEnd(Object obj);
        public delegate void OnGameObjectLoadEnd(GameObject obj);

        Dictionary<string, ResourceInfo> mResources = new Dictionary<string, ResourceInfo>();
        /// <summary>
        /// Instance → the resource it was made from; null for copies of a template.
        /// </summary>
        Dictionary<Object, ResourceInfo> mInstances = new Dictionary<Object, ResourceInfo>();
        bool mHasDestroy = false;

        #region resource
        /// <summary>
        /// Finds or loads the path without counting a user; a failed load returns null and
        /// leaves nothing behind.
        /// </summary>
        ResourceInfo FindOrLoad(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            ResourceInfo info;
            if (mResources.TryGetValue(path, out info))
            {
                BaseLoadInfo pending = info.internalLoadInfo;
                if (info.resObject == null && pending != null)
                {
                    // A synchronous use of a path still loading asynchronously finishes the load
                    // now, as _ResourceMgr.ResourceLoad does.
                    if (pending.loadState == BaseLoadInfo.LoadState.Loding && pending.resourceItem != null)
                        pending.Load(pending.resourceItem);
                    info.resObject = pending.GetResObject();
                }
                return info;
            }
            BaseLoadInfo loadInfo = _ResourceMgr.singleton.ResourceLoad(path);
            if (loadInfo == null)
            {
                MyLog.LogWarning("ResourceSet load {0} fail", path);
                return null;
            }
            info = new ResourceInfo { path = path, internalLoadInfo = loadInfo, resObject = loadInfo.GetResObject() };
            mResources.Add(path, info);
            return info;
        }

        void Release(ResourceInfo info)
        {
            if (info == null)
                return;
            --info.refCount;
            if (info.refCount > 0)
                return;
            mResources.Remove(info.path);
            if (_ResourceMgr.singleton != null && info.internalLoadInfo != null)
                _ResourceMgr.singleton.UnLoadResource(info.internalLoadInfo);
            info.internalLoadInfo = null;
            info.resObject = null;
        }

        public ResourceInfo AddResourceEx(string path)
        {
            ResourceInfo info = FindOrLoad(path);
            if (info == null)
                return null;
            ++info.refCount;
            return info;
        }

        public Object AddResource(string path)
        {
            ResourceInfo info = AddResourceEx(path);
            return info != null ? info.resObject : null;
        }

        /// <summary>
        /// Returns the entry at once, still loading; the callback gets it when the asset is
        /// there (at once when it already is). A set destroyed meanwhile drops the result.
        /// </summary>
        public ResourceInfo AddResourceAsync(string path, OnLoadResEnd onLoadEnd)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            ResourceInfo info;
            if (mResources.TryGetValue(path, out info))
            {
                ++info.refCount;
                if (info.internalLoadInfo != null)
                {
                    info.internalLoadInfo.WaitLoadAsync(delegate (BaseLoadInfo loadInfo)
                    {
                        info.resObject = loadInfo.GetResObject();
                        if (onLoadEnd != null && !mHasDestroy)
                            onLoadEnd(info);
                    });
                }
                return info;
            }

            info = new ResourceInfo { path = path, refCount = 1 };
            mResources.Add(path, info);
            BaseLoadInfo result = _ResourceMgr.singleton.ResourceLoadAsync(path, delegate (BaseLoadInfo loadInfo)
            {
                info.internalLoadInfo = loadInfo;
                info.resObject = loadInfo.GetResObject();
                if (onLoadEnd != null && !mHasDestroy)
                    onLoadEnd(info);
            });
            if (info.internalLoadInfo == null)
                info.internalLoadInfo = result;
            return info;
        }

        public void DeleteResource(ResourceInfo info)
        {
            if (info == null)
                return;
            ResourceInfo own;
            if (!mResources.TryGetValue(info.path, out own) || own != info)
                return;
            Release(info);
        }
        #endregion

        #region instance
        /// <summary>
        /// Instantiates the asset at the path; the instance keeps the resource in use until it is
        /// deleted.
        /// </summary>
        public Object AddInstance(string path)
        {
            ResourceInfo info = FindOrLoad(path);
            if (info == null)
                return null;
            if (info.resObject == null)
            {
                if (info.refCount <= 0)
                    Release(info);
                return null;
            }
            Object obj = Object.Instantiate(info.resObject);
            ++info.refCount;
            mInstances[obj] = info;
            return obj;
        }

        public BaseLoadInfo AddInstanceAsync(string path, OnObjectLoadEnd onLoadEnd)
        {
            ResourceInfo info = AddResourceAsync(path, delegate (ResourceInfo loaded)
            {
                Object obj = null;
                if (loaded.resObject != null)
                {
                    obj = Object.Instantiate(loaded.resObject);
                    ++loaded.refCount;
                    mInstances[obj] = loaded;
                }
                Release(loaded);
                if (onLoadEnd != null)
                    onLoadEnd(obj);
            });
            return info != null ? info.internalLoadInfo : null;
        }

        /// <summary>
        /// Instantiates the prefab at the path under the parent (at the root when parent is null),
        /// keeping its local placement.
        /// </summary>
        public GameObject AddGameInstanceAsSubObject(string path, Transform parent)
        {
            ResourceInfo info = FindOrLoad(path);
            if (info == null)
                return null;
            GameObject prefab = info.resObject as GameObject;
            if (prefab == null)
            {
                MyLog.LogError("AddGameInstanceAsSubObject {0} is not a GameObject", path);
                if (info.refCount <= 0)
                    Release(info);
                return null;
            }
            GameObject obj = Instantiate(prefab, parent);
            ++info.refCount;
            mInstances[obj] = info;
            return obj;
        }

        public BaseLoadInfo AddGameInstanceAsSubObjectAsync(string path, Transform parent, OnGameObjectLoadEnd onLoadEnd)
        {
            ResourceInfo info = AddResourceAsync(path, delegate (ResourceInfo loaded)
            {
                GameObject obj = null;
                GameObject prefab = loaded.resObject as GameObject;
                if (prefab != null)
                {
                    obj = Instantiate(prefab, parent);
                    ++loaded.refCount;
                    mInstances[obj] = loaded;
                }
                else
                {
                    MyLog.LogError("AddGameInstanceAsSubObjectAsync {0} is not a GameObject", loaded.path);
                }
                Release(loaded);
                if (onLoadEnd != null)
                    onLoadEnd(obj);
            });
            return info != null ? info.internalLoadInfo : null;
        }

        /// <summary>
        /// Copies a template object (usually an inactive child of the view) under the parent; the
        /// caller activates it.
        /// </summary>
        public GameObject CreatItemAtParent(GameObject template, Transform parent)
        {
            if (template == null)
                return null;
            GameObject obj = Instantiate(template, parent);
            mInstances[obj] = null;
            return obj;
        }

        static GameObject Instantiate(GameObject prefab, Transform parent)
        {
            GameObject obj = Object.Instantiate(prefab) as GameObject;
            if (parent != null)
                obj.transform.SetParent(parent, false);
            return obj;
        }

        /// <summary>
        /// Destroys the object, and frees what it held when it came from this set. Returns false
        /// only for an object that is already gone.
        /// </summary>
        public bool DeleteInstance(Object instObj, bool immedia = false)
        {
            if (instObj == null)
                return false;
            ResourceInfo info;
            if (mInstances.TryGetValue(instObj, out info))
            {
                mInstances.Remove(instObj);
                Release(info);
            }
            if (immedia)
                Object.DestroyImmediate(instObj);
            else
                Object.Destroy(instObj);
            return true;
        }
        #endregion

        /// <summary>
        /// Shows the texture at the path on the image, or the fallback path when the first one
        /// does not load.
        /// </summary>
        public Texture LoadImage(RawImage image, string path, string fallback = "")
        {
            Texture tex = LoadImageRes(path, fallback) as Texture;
            if (image != null && tex != null)
                image.texture = tex;
            return tex;
        }

        public Sprite LoadImage(Image image, string path, string fallback = "")
        {
            Object res = LoadImageRes(path, fallback);
            Sprite sprite = res as Sprite;
            Texture2D tex = res as Texture2D;
            if (sprite == null && tex != null)
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            if (image != null && sprite != null)
                image.sprite = sprite;
            return sprite;
        }

        /// <summary>
        /// An image path is counted once per set however often it is shown.
        /// </summary>
        Object LoadImageRes(string path, string fallback)
        {
            ResourceInfo info = FindOrLoad(path);
            if ((info == null || info.resObject == null) && !string.IsNullOrEmpty(fallback))
                info = FindOrLoad(fallback);
            if (info == null)
                return null;
            if (info.refCount <= 0)
                info.refCount = 1;
            return info.resObject;
        }

        /// <summary>
        /// Forgets the instances that no longer exist and frees the resources they held.
        /// </summary>
        public void ClearInstanceAndResource()
        {
            List<Object> dead = null;
            foreach (var pair in mInstances)
            {
                if (pair.Key == null)
                {
                    if (dead == null)
                        dead = new List<Object>();
                    dead.Add(pair.Key);
                }
            }
            if (dead == null)
                return;
            foreach (Object obj in dead)
            {
                ResourceInfo info = mInstances[obj];
                mInstances.Remove(obj);
                Release(info);
            }
        }

        public void ClearAllInstanceAndResource()
        {
            foreach (Object obj in mInstances.Keys)
            {
                if (obj != null)
                    Object.Destroy(obj);
            }
            mInstances.Clear();
            foreach (ResourceInfo info in mResources.Values)
            {
                if (_ResourceMgr.singleton != null && info.internalLoadInfo != null)
                    _ResourceMgr.singleton.UnLoadResource(info.internalLoadInfo);
                info.internalLoadInfo = null;
                info.resObject = null;
                info.refCount = 0;
            }
            mResources.Clear();
        }

        public void Destroy()
        {
            mHasDestroy = true;
            ClearAllInstanceAndResource();
        }
    }
}
