/*
 * The global resource set: windows, tips and sounds that belong to no view are instantiated here.
 * FatchAllResource hands the set out as IResourceSet so a scene change can sweep the instances
 * the change destroyed. Clearing the singleton destroys what is left.
 */
using UnityEngine;

namespace Game
{
    public class ResourceMgr : Singleton<ResourceMgr>
    {
        public interface IResourceSet
        {
            void ClearInstanceAndResource();
        }

        ResourceSet mResources = new ResourceSet();

        public override void ClearSingleton()
        {
            base.ClearSingleton();
            mResources.Destroy();
        }

        public GameObject AddGameInstance(string path)
        {
            return mResources.AddGameInstanceAsSubObject(path, null);
        }

        public GameObject AddGameInstanceAsSubObject(string path, Transform parent)
        {
            return mResources.AddGameInstanceAsSubObject(path, parent);
        }

        public bool DeleteInstance(Object instObj, bool immedia)
        {
            return mResources.DeleteInstance(instObj, immedia);
        }

        public void DeleteResource(ResourceSet.ResourceInfo info)
        {
            mResources.DeleteResource(info);
        }

        public ResourceSet.ResourceInfo AddResourceAsync(string path, ResourceSet.OnLoadResEnd onLoadEnd = null)
        {
            return mResources.AddResourceAsync(path, onLoadEnd);
        }

        public IResourceSet FatchAllResource()
        {
            return mResources;
        }
    }
}
