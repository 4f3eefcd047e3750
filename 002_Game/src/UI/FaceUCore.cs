/*
 * Static controller that plays or stops a FaceU effect on the video object of the current scene,
 * which must be a BattleScene or a Homeland. FaceUPlay stores the config it starts in config.
 * ConvertFaceUPlay later replays or resets from that stored config, and FaceUStop stops playback
 * on either scene type. videoState gates all playback and is not changed by these methods.
 */
using UnityEngine;
using Game.Battles.Scenes;

namespace Game.UI
{
    public class FaceUCore
    {
        public static FaceUConfig config;
        public static FaceUItem temp;
        public static bool videoState = false;
        public static System.Collections.Generic.Dictionary<string, bool> downloadState;
        public static FaceUUI faceuUI;
  

        public static void FaceUPlay(FaceUConfig _config)
        {
            // Nothing plays when the config is null or when getDownloadState returns true for its
            // faceu id.
            if (_config == null || ResourceFaceU.getDownloadState(_config.faceu))
            {
                return;
            }

            string faceID = _config.faceu;

            if (FaceUCore.videoState && faceID != null)
            {
                if (Singleton<SceneMgr>.singleton.curScene == null)
                {
                    return;
                }
                // The config is stored once a current scene exists, even when that scene is
                // neither type and nothing plays.
                config = _config;
                string _filePath = ResourceFaceU.faceuPathWithFaceID(faceID);
                if (Singleton<SceneMgr>.singleton.curScene is BattleScene)
                {
                    BattleScene scene = Singleton<SceneMgr>.singleton.curScene as BattleScene;
                    scene.video.OpenFaceuWithIDAndPath(faceID, _filePath);
                }
                else if (Singleton<SceneMgr>.singleton.curScene is Homeland)
                {
                    Homeland homel = Singleton<SceneMgr>.singleton.curScene as Homeland;
                    UnityEngine.Debug.Log("play face U homelande");
                    homel.video.OpenFaceuWithIDAndPath(faceID, _filePath);
                }
            }
        }

        public static void ConvertFaceUPlay()
        {
            // In a battle with a stored config of type 1, the running item is reset if temp is
            // set. Otherwise playback stops and the stored config is cleared. Nothing is replayed
            // in either case.
            if (Singleton<SceneMgr>.singleton.curScene is BattleScene && FaceUCore.config != null)
            {
                if (FaceUCore.config.type == 1)
                {
                    if (temp != null)
                    {
                        temp.ResetCurShow();
                    }
                    else
                    {
                        FaceUStop();
                        config = null;
                    }
                    return;
                }
            }
            // Every other case replays the stored config through FaceUPlay, which does nothing if
            // it is null.
            FaceUPlay(config);
        }

        public static void FaceUStop()
        {
            if (Singleton<SceneMgr>.singleton == null
                || Singleton<SceneMgr>.singleton.curScene == null)
            {
                return;
            }
            if (Singleton<SceneMgr>.singleton.curScene is BattleScene)
            {
                BattleScene scene = Singleton<SceneMgr>.singleton.curScene as BattleScene;
                if (scene != null && scene.video != null)
                {
                    scene.video.StopFaceu();
                }                
            }
            if (Singleton<SceneMgr>.singleton.curScene is Homeland)
            {
                Homeland scene = Singleton<SceneMgr>.singleton.curScene as Homeland;
                if (scene != null && scene.video != null)
                {
                    scene.video.StopFaceu();
                }                
            }
        }
    }
}
