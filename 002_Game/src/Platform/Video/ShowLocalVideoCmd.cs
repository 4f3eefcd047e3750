/*
 * Shows or sends the local camera stream for a battle player in one of two modes. With
 * useConvertUser, once the UI is in the video room and the player has a video_sn, it starts
 * pushing the stream and switches the SDK to that user. Otherwise it starts a FaceU local preview.
 * The start is attempted once in OnStart and then again in every UpdateStep1 while in convert
 * mode. hasStart ensures that each mode starts only once and that OnEnd undoes only what actually
 * started.
 */
using Game.Battles.Objects;
using Game.Commands;
using Game.Platform;
using Game.UI;

namespace Game.Platform.Video
{
    public class ShowLocalVideoCmd : VideoCmdBase
    {
        public BattleMainUI ui;
        public Game.UI.BattlePlayerInfo battlePly;
        public bool useConvertUser;
        public override IVideo video
        {
            get { return ui.scene.video; }
        }
		/// <summary>
		/// True once pushing or preview has begun; it guards against starting twice and decides
		/// what OnEnd stops.
		/// </summary>
		bool hasStart;

		bool isVideo;
        public bool useDetectFace;
        protected override void OnStart()
        {
            base.OnStart();

			// Only game_mode 1 counts as video; any other mode passes false to StartPush and
			// ConvertUser and skips the preview and the image.
			isVideo = (battlePly.data.info.game_mode == 1) ;
            if (useConvertUser)
            {

                if (ui.video_loading_ui && isVideo)
                {
                    ui.video_loading_ui.SetActive(true);
                }
                // Logged before the first start attempt, so it only reports that the stream is not
                // yet running.
                if (!hasStart)
                {
					MyLog.Log.Invoke("name:{0},pos:{1} video not ready", ui.mMyInfo.info.name, ui.mMyInfo.ply_id);
                }
            }
            if (useDetectFace)
            {
                video.startDetectFace();
            }
            TryStart();
            if(image && isVideo)
                image.gameObject.SetActive(true);
        }


        public void TryStart()
        {
            if (!hasStart && ui.inVideoRoom)
            {
                if (useConvertUser)
                {
                    // With no video_sn, hasStart stays false and UpdateStep1 tries again on the
                    // next frame.
                    if (string.IsNullOrEmpty(battlePly.data.video_sn))
                    {
                        MyLog.LogError.Invoke("ShowLocalVideoCmd video_sn = null uid:{0},pos:{1}", battlePly.data.video_uid, battlePly.pos);
                    }
                    else
                    {
                        hasStart = true;
                        MyLog.Log.Invoke("ConvertUser StartPush uid:{0},vsn:{1}", battlePly.data.video_uid, battlePly.data.video_sn);
                        // Push is started before ConvertUser, which also raises IVideo's
                        // onConvertUser event.
                        video.StartPush(isVideo);
                        video.ConvertUser(battlePly.data.video_uid, battlePly.data.video_sn, isVideo);
                    }
                }
                else
                {
					UnityEngine.Debug.Log("***************** set videoState  true *********************");
					FaceUCore.videoState = true;
                    FaceUCore.ConvertFaceUPlay();
                    hasStart = true;
                    if (isVideo)
                    {
                        video.StartPreview();
                    }
                }
            }
        }

        public override void UpdateStep1()
        {
            if (useConvertUser)
            {
                TryStart();
            }
        }


        /// <summary>
        /// The base class calls this on the beauty-texture path and calls UpdateStep3 on the
        /// raw-frame path. Either call means local video is showing, so the loading overlay is
        /// hidden.
        /// </summary>
        public override void UpdateStep2()
        {
            if (useConvertUser && ui.video_loading_ui.gameObject.activeSelf)
            {
                ui.video_loading_ui.SetActive(false);
            }
        }

        public override void UpdateStep3()
        {
            if (useConvertUser && ui.video_loading_ui.gameObject.activeSelf)
            {
                ui.video_loading_ui.SetActive(false);
            }
        }
        protected override void OnEnd()
        {
            base.OnEnd();
            if (useConvertUser)
            {
                if (ui.video_loading_ui)
                {
                    ui.video_loading_ui.SetActive(false);
                }
                if (hasStart)
                {
                    video.StopPush();
                }
            }
            else
            {
                if (hasStart)
                {
                    MyLog.Log.Invoke("StopPreview:{0}", battlePly.data.video_uid);
					FaceUCore.videoState = false;
					FaceUCore.FaceUStop();
                    if (isVideo)
                    {
                        video.StopPreview();
                    }
                }
            }
			if(image)
				image.gameObject.SetActive (false);

            if (useDetectFace)
            {
                // stopDetectFace returns a duration; only a positive one is reported to the server
                // with "AddDetectFaceTime".
                int time = video.stopDetectFace();
                if (time > 0)
                {
                    Player.Me.Send("AddDetectFaceTime", time);
                }
                MyLog.Log.Invoke("video.DetectFace time:{0}", time);
            }
        }
    }
}
