// A stand-in for the Unity engine, written for running this project's scripts off Unity: scenes are builders that the host
// registers by name (SceneManager.RegisterScene); a load happens at the end of the frame, destroying every root object
// not kept by DontDestroyOnLoad and then running the builder. A name nobody registered loads as an empty scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> sPending = new List<KeyValuePair<string, AsyncOperation>>();

        public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            sPending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var pair in sPending.ToArray())
            {
                sPending.Remove(pair);
                foreach (GameObject go in EngineHost.Roots())
                    if (!go.mDontDestroy) EngineHost.DestroyNow(go);
                Action build;
                if (sScenes.TryGetValue(pair.Key, out build)) build();
                else Debug.LogWarning("Scene '" + pair.Key + "' is not registered: loaded empty");
                pair.Value.isDone = true;
            }
        }
    }
}
