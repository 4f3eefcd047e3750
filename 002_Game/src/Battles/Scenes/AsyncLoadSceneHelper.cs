/*
 * Loads a Unity scene in steps driven by iterating LoadAsync, usually as a coroutine. When the
 * resource manager knows the path and has downloaded its bundle, the dependency bundles are
 * created first, then the scene's own bundle is read from a local file. OnProLoad fires next, then
 * the scene loads through SceneManager. Release then drops the bundle references before OnLoadEnd
 * fires.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using UnityEngine;

namespace Game.Battles.Scenes
{
    public class AsyncLoadSceneHelper
    {
        public event DelegateT OnProLoad;
        // 异步载入场景 完成事件
        public event DelegateT OnLoadEnd;

        string scenePath;

        /// <summary>
        /// Bundles taken for one load, held until the scene has loaded; null before LoadAsync and
        /// after Release.
        /// </summary>
        List<AssetBundleRes> mAssessBundles;

        public AsyncLoadSceneHelper(string _sceneName)
        {
            scenePath = _sceneName;
        }

        /// <summary>
        /// As an iterator this does nothing until enumerated. With no resource item, scenePath is
        /// used directly as the scene name and no bundles are loaded; with an item that is not
        /// downloaded, only the name is taken from it.
        /// </summary>
        public IEnumerable LoadAsync()
        {
  
            string SceneName = scenePath;
            // 加载依赖的AB包
            ResourceItem fileItem = _ResourceMgr.singleton.FindResourceItem(scenePath);
            if (fileItem != null)
            {
                mAssessBundles = new List<AssetBundleRes>();

                // For example, an assetFullName of Assets/Scenes/Battle.unity gives the scene name
                // Battle.
                SceneName = System.IO.Path.GetFileNameWithoutExtension(fileItem.assetFullName);
                // 已经下载了的AB包
                if (fileItem.isDonwload)
                {
                    // 先加载依赖的AB包
                    foreach (AssetBundleItem assetBundle in fileItem.bundle.depends)
                    {
                        mAssessBundles.Add(_ResourceMgr.singleton.assetBundleMgr.Create(assetBundle, null));
                        MyLog.Log("Load Asset Bundle:{0}", assetBundle.data.name);
                    }
                    string fileFullName = "file:///" + _ResourceMgr.singleton.ProductBundlePathByAssetBundle(fileItem.bundle.data);
                    MyLog.Log("www path:{0}", fileFullName);
                    WWW www = new WWW(fileFullName);
                    // 等待异步加载
                    yield return www;

                    AssetBundle bundle = www.assetBundle;
                    www.Dispose();
                    MyLog.Log("www path assetBundle end");
                    // The scene's own bundle is added after its dependencies, so the list holds
                    // dependencies first.
                    mAssessBundles.Add(Game._ResourceMgr.singleton.assetBundleMgr.Create(fileItem.bundle, bundle));
                }
            }

            // Fires once bundle loading is done and before the scene load starts, whether or not
            // any bundles were loaded.
            if (OnProLoad != null)
                OnProLoad();

            yield return SceneManager.LoadSceneAsync(SceneName);

            // Bundles stay held until the scene load finishes; only then are they released, and
            // only after that does OnLoadEnd fire.
            Release();

            // 场景载入完成
            if (OnLoadEnd != null)
                OnLoadEnd();
        }

        /// <summary>
        /// Does nothing when no bundles were taken. Nulling the list afterwards makes a second call
        /// harmless.
        /// </summary>
        void Release()
        {
            if (mAssessBundles == null)
                return;
            foreach (AssetBundleRes assets in mAssessBundles)
            {
                Game._ResourceMgr.singleton.assetBundleMgr.Release(assets);
            }
            mAssessBundles = null;
        }
	}
}
