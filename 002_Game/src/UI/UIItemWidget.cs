/*
 * Base MonoBehaviour that gives each widget its own ResourceSet and forwards load, instantiate and
 * delete calls to it. The set is created on first access to resources. Unity's OnDestroy and an
 * explicit Destroy both tear down the set if one exists and mark hasDestroy;
 * ClearInstanceAndResource empties the set without marking. Only resources creates the set, so
 * teardown and clear do nothing for a widget that never touched it.
 */
using UnityEngine;

namespace Game.UI
{
	public class UIItemWidget : MonoBehaviour 
	{
        /// <summary>
        /// Null until resources is first read.
        /// </summary>
        private ResourceSet mResources;
        private bool mHasDestroy = false;
        /// <summary>
        /// Becomes true after either teardown path runs, and nothing sets it back to false.
        /// </summary>
        public bool hasDestroy
        {
            get { return mHasDestroy; }
        }
        /// <summary>
        /// Creates the set on first read, so any forwarding method called on a fresh widget makes
        /// an empty set first.
        /// </summary>
        public virtual ResourceSet resources
        {
            get
            {
                if (mResources == null)
                {
                    mResources = new ResourceSet();
                }
                return mResources;
            }
        }

        protected virtual void OnDestroy()
        {
            if (mResources != null)
            {
                mResources.Destroy();
            }
            mHasDestroy = true;
        }

        public virtual void Destroy()
        {
            if (mResources != null)
            {
                mResources.Destroy();
            }
            mHasDestroy = true;
        }

        /// <summary>
        /// Unlike Destroy, this leaves hasDestroy false and keeps the set for reuse.
        /// </summary>
        public void ClearInstanceAndResource()
        {
            if (mResources != null)
            {
                mResources.ClearAllInstanceAndResource();
            }
        }

        public void DeleteResource(ResourceSet.ResourceInfo resObj)
        {
            resources.DeleteResource(resObj);
        }

        public bool DeleteInstance(Object instObj, bool immedia = false)
        {
            return resources.DeleteInstance(instObj, immedia);
        }

        public ResourceSet.ResourceInfo AddResourceEx(string res)
        {
            return resources.AddResourceEx(res);
        }

        public Object AddResource(string res)
        {
            return resources.AddResource(res);
        }

        public void AddResourceAsync(string res, ResourceSet.OnLoadResEnd onLoadEnd)
        {
            resources.AddResourceAsync(res, onLoadEnd);
        }
        public Object AddInstance(string widgetName)
        {
            return resources.AddInstance(widgetName);
        }

        public BaseLoadInfo AddInstanceAsync(string widgetName, ResourceSet.OnObjectLoadEnd onLoadEnd)
        {
            return resources.AddInstanceAsync(widgetName, onLoadEnd);
        }

        /// <summary>
        /// Same call as AddGameInstance.
        /// </summary>
        public GameObject CreateGameObject(string name, Transform parent)
        {
            return resources.AddGameInstanceAsSubObject(name, parent);
        }

        public GameObject AddGameInstance(string name, Transform parent)
        {
            return resources.AddGameInstanceAsSubObject(name, parent);
        }

        public BaseLoadInfo AddGameInstanceAsync(string name, Transform parent, ResourceSet.OnGameObjectLoadEnd onLoadEnd)
        {
            return resources.AddGameInstanceAsSubObjectAsync(name, parent, onLoadEnd);
        }

        /// <summary>
        /// Deletes from the last child down to index so each removal leaves the unvisited lower
        /// indexes in place. For example, 5 children with index 1 removes children 4, 3, 2 and 1
        /// and keeps child 0. A null transform is ignored.
        /// </summary>
        public void DestroyTrans(Transform tran,bool immedia=false,int index=0)
        {
            if (null == tran)
                return;
            for (int i = tran.childCount - 1; i >= index; --i)
            {
                DeleteInstance(tran.GetChild(i).gameObject,immedia);
            }
        }
	}
}
