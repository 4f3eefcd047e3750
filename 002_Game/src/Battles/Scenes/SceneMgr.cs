/*
 * Owns the active scene. The Create methods build a scene, initialise it and make it current.
 * Update and FixedUpdate are passed on only while that scene has not ended. When scenes switch,
 * the replaced scene stays alive as the old scene until DestroyOldScene runs.
 */
using UnityEngine;
using Game.Battles.Scenes;
using Game.Battles.Datas;
using Game.Battles.Objects;

namespace Game.Battles.Scenes
{
    public class SceneMgr : Singleton<SceneMgr>
    {
        public BattleScene CreateStage(SceneAsyncData sceneInfo)
        {
            //创建新场景
            BattleScene _scene = new BattleScene();
            _scene.Create(sceneInfo);
            SetCurScene(_scene);
            return _scene;
        }

        public Homeland CreateHomland(bool isFirstLogin = false)
        {
            Homeland _scene = new Homeland(isFirstLogin);
            _scene.Create(new Homeland.HomelandCreateParam());
            SetCurScene(_scene);
            return _scene;
        }

        SceneBase _curScene;
        SceneBase _oldScene;
        public SceneBase curScene { get { return _curScene; } }

        public void DestroyOldScene()
        {
            if (_oldScene != null)
            {
                _oldScene.Destroy();
                _oldScene = null;
            }
        }

        /// <summary>
        /// 管理场景的加载和卸载
        /// </summary>
        /// <param name="_newScene"></param>
        private void SetCurScene(SceneBase _newScene)
        {
            MyLog.Log.Invoke("Change Scene:{0}", _newScene);

            DestroyOldScene();

            // Any earlier old scene was destroyed just above, so at most two scenes exist at once:
            // the new current one and the one it replaced, which the new scene frees in
            // LoadSceneBegin.
            _oldScene = _curScene;
            _curScene = _newScene;
        }

        public void Update(FrameTimer ft)
        {
            if (_curScene != null && !_curScene.hasEnd)
            {
                _curScene.Update(ft);
            }
        }

        public void FixedUpdate()
        {
            if (_curScene != null && !_curScene.hasEnd)
            {
                _curScene.FixedUpdate();
            }
        }
    }
}
