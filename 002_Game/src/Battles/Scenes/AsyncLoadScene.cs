/*
 * Runs a scene switch as a coroutine on GameMain's singleton. The steps are: take the current
 * resource set, optionally load an intermediate scene, call the logic scene's LoadSceneBegin and
 * CollectResource, free the old resources, load the target scene, preload the logic scene's catch
 * set while logging progress, then call LoadSceneEnd. Cancle stops the sequence at whatever step
 * it has reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Tables;
using Game.Battles;

namespace Game.Battles.Scenes
{
    public class AsyncLoadScene
    {
        /// <summary>
        /// Logic scene whose hooks are called in a fixed order and whose catchSet is preloaded.
        /// </summary>
        SceneBase logicScene;

        /// <summary>
        /// Null before load, after the sequence finishes, and after Cancle.
        /// </summary>
        Coroutine coroutine;

        public AsyncLoadScene(SceneBase _logicScene)
        {
            this.logicScene = _logicScene;
        }


        public void load(string switchScene, string _sceneName)
        {
            // This class is not a MonoBehaviour, so the coroutine runs on GameMain. The handle is
            // kept so that Cancle can stop it.
            this.coroutine = GameMain.singleton.StartCoroutine(_Load(switchScene, _sceneName));
        }

        private IEnumerator _Load(string switchScene, string sceneName)
        {
            // The set is taken at the start and cleared only after CollectResource has registered
            // what the new scene needs.
            ResourceMgr.IResourceSet resourceSet = ResourceMgr.singleton.FatchAllResource();

            // A null or empty switchScene skips the intermediate scene and waits one frame
            // instead. Homeland passes "" and BattleScene passes "Switch".
            if (switchScene != null && switchScene != "")
            {

                AsyncOperation loadingAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(switchScene);
                yield return loadingAsync;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }

            logicScene.LoadSceneBegin();

            // The reference is read before CollectResource, which fills this same object.
            ResourceCatchSet catchSet = logicScene.catchSet;

            logicScene.CollectResource();

            // Progress is split as 1% for the scene and 99% for the catch preload. For example, a
            // catch progress of 0.5 gives 0.01 + 0.99 * 0.5 = 0.505, which is logged as "load
            // 50%".
            float sceneLoadScale = 0.01f;
            float catchLoadScale = 1f - sceneLoadScale;

            yield return new WaitForEndOfFrame();

            resourceSet.ClearInstanceAndResource();

            // Runs after the old set is cleared, so assets it alone referenced can be released
            // before the new scene loads.
            Resources.UnloadUnusedAssets();

            AsyncLoadSceneHelper loadHelper = new AsyncLoadSceneHelper(sceneName);
            IEnumerable loadAsync = loadHelper.LoadAsync();
            // The nested items are yielded one by one, so the helper's waits pause this coroutine
            // too.
            foreach (var i in loadAsync)
                yield return i;

            yield return new WaitForEndOfFrame();

            float startTime = Time.unscaledTime;
            float MaxTime = 10f;
            float limitTime = startTime + MaxTime;

            foreach (var i in catchSet.StartCatchAsync((float fProssess) =>
            {
                float prossess = sceneLoadScale + catchLoadScale * fProssess;
                MyLog.Log.Invoke("load {0}%", (int)(prossess * 100));
            }))
                yield return i;


            yield return loadAsync;

            logicScene.LoadSceneEnd();

            yield return new WaitForEndOfFrame();

            MyLog.Log.Invoke("catch scene end!use {0}s", Time.unscaledTime - startTime);
            // Clearing the handle makes a later Cancle do nothing.
            coroutine = null;
        }

        public void Cancle()
        {
            if (coroutine != null)
            { 
			    GameMain.singleton.StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }
}
