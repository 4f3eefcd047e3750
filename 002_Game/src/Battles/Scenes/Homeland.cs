/*
 * Home scene that clears FaceU state and loads the main scene directly, without an intermediate
 * scene. When loading ends it opens GlobalMask and MainUI, then shows either the guide or, on a
 * first login, the server announcement. It also offers a FaceU preview. TurnOnVideo starts a
 * PreViewFaceUCmd only when none is running, and Update drops the command once it ends.
 */
using Game.Battles.Scenes;
using Game.Platform;
using Game.Platform.Video;
using Game.UI;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Battles.Scenes
{
    public class Homeland : SceneBase
    {
        public static string PathHomelandScene = "Scenes/MainScene";

        /// <summary>
        /// When true and the guide branch is not taken, the announcement is requested after
        /// loading.
        /// </summary>
        bool isFirstLogin;
        public class HomelandCreateParam : Datas.SceneAsyncData
        {
        }

        public Homeland(bool _isFirstLogin)
        {
            isFirstLogin = _isFirstLogin;
        }

        /// <summary>
        /// 收集预加载的资源
        /// </summary>
        public override void CollectResource()
        {
            base.CollectResource();
        }

        public override void Create(Datas.SceneAsyncData sceneInfo)
        {

            //设置游戏状态
            FaceUCore.temp = null;
            FaceUCore.config = null;

            base.Create(sceneInfo);

            AsyncLoadScene loader = new AsyncLoadScene(this);
            // An empty switch scene makes AsyncLoadScene wait one frame instead of loading an
            // intermediate scene. The loader is not kept, so this load cannot be cancelled.
            loader.load("",PathHomelandScene);
        }
        public override void LoadSceneEndImp()
        {
            base.LoadSceneEndImp();
            Singleton<UIMgr>.singleton.Open("GlobalMask", null);
            Singleton<UIMgr>.singleton.Open("MainUI", null);

            // Defaults to origin and no rotation when the scene has no HomelandInfo.
            Vector3 camaraPos = Vector3.zero;
            Quaternion camaraRot = Quaternion.identity;
            HomelandInfo info = GameObject.FindObjectOfType<HomelandInfo>();
            if (info)
            {
                camaraPos = info.PlayerPos.position;
                camaraRot = info.PlayerPos.rotation;
            }
            // When GuideModel.IsFirstLogin() is false, SetLogin is called and GuideUI opens. The
            // announcement branch runs only when it is true and this scene was created with
            // isFirstLogin.
            if (!CSingleton<GuideModel>.Instance.IsFirstLogin())
            {
                CSingleton<GuideModel>.Instance.SetLogin();
                Singleton<UIMgr>.singleton.OpenAsync("GuideUI");
            }
            else if (isFirstLogin)
            {
                Player.Me.SendR("GetAnnouncement").OnResult = (object obj) =>
                {
                    // The reply may arrive after a scene change, so the UI opens only if Homeland
                    // is still current.
                    if (Singleton<SceneMgr>.singleton.curScene is Homeland)
                        Singleton<UIMgr>.singleton.Open("AnnouncementUI", obj);
                };
            }
        }


        public override void Update(FrameTimer ft)
        {
            base.Update(ft);
            if (showVideoCmd != null && showVideoCmd.isEnd)
            {
                showVideoCmd = null;
            }
        }

        public void TurnStopVideo()
        {
            if (showVideoCmd != null)
            {
                showVideoCmd.ToEnd();
                showVideoCmd = null;
            }
        }
        /// <summary>
        /// Reuses the running preview command. Only when none exists does it create a video object
        /// and a new PreViewFaceUCmd.
        /// </summary>
        public Commands.BaseCommand TurnOnVideo(Image _image)
        {
            if (showVideoCmd == null)
            {
                video = Singleton<PlatformMgr>.singleton.CreateVideo();
                showVideoCmd = commandSet.AddCommand<Platform.Video.PreViewFaceUCmd>(new Platform.Video.PreViewFaceUCmd()
                {
                    image = _image, _video = video
                });
            }

            return showVideoCmd;
        }


        public Game.Platform.IVideo video;
        public Commands.BaseCommand showVideoCmd;
    }

    /// <summary>
    /// Scene component whose PlayerPos supplies the camera pose read after loading.
    /// </summary>
    public class HomelandInfo : MonoBehaviour
    {
        public Transform PlayerPos;
    }
}
