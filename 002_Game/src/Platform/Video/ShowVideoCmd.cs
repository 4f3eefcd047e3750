/*
 * Displays a remote player's video on ui.video_big_ui. It first switches the SDK to that player
 * with ConvertUser, then copies each available RGBA frame into a texture. The texture is rebuilt
 * whenever the frame size changes. If no frame arrives for longer than video_MaxNoDataTime in
 * video mode, the big view is hidden and the loading overlay is shown until frames resume.
 */
using Game.Battles.Objects;
using Game.Commands;
using Game.Platform;
using Game.UI;
using UnityEngine;

namespace Game.Platform.Video
{
    public class ShowVideoCmd : BaseCommand
    {
        public BattleMainUI ui;
        public Game.UI.BattlePlayerInfo info;
        public IVideo video
        {
            get { return ui.scene.video; }
        }

        bool hasStart;
        float noDataTime;

        bool isVideo;

        /// <summary>
        /// RGBA32 uses 4 bytes per pixel, which is why frame copies use width * height * 4 bytes.
        /// </summary>
        public static TextureFormat GetFormat()
        {
				return TextureFormat.RGBA32;
        }

        protected override void OnStart()
        {
            base.OnStart();
			// game_mode 1 selects video; in other modes ConvertUser is called without video and
			// the big view and overlay stay hidden.
			isVideo = (info.info.game_mode == 1) ;
            TryStart();

            if (!hasStart)
            {
                MyLog.Log.Invoke("name:{0},pos:{1} video not ready", ui.mMyInfo.info.name, ui.mMyInfo.ply_id);
            }
            if (ui.video_loading_ui && isVideo)
            {
                ui.video_loading_ui.SetActive(true);
            }
           
        }

        public void TryStart()
        {
            if (!hasStart && ui.inVideoRoom)
            {
                // Without a video_sn, hasStart stays false and OnUpdate calls TryStart again every
                // frame.
                if (string.IsNullOrEmpty(this.info.data.video_sn))
                {
                    MyLog.LogWarning.Invoke("ShowVideoCmd video_sn = null {0},pos:{1}", this.info.data.video_uid, this.info.pos);
                }
                else
                {
                    hasStart = true;
                    video.ConvertUser(info.data.video_uid, info.data.video_sn, isVideo);
                }
            }

        }

        protected override void OnUpdate(FrameTimer ft)
        {
            base.OnUpdate(ft);

            TryStart();

            if (ui.video_big_ui)
            {
                if (video != null && video.HasAvailableFrame())
                {
                    if (ui.video_loading_ui.gameObject.activeSelf)
                    {
                        ui.video_loading_ui.SetActive(false);
                    }
                    if (!ui.video_big_ui.gameObject.activeSelf && isVideo)
                    {
                        ui.video_big_ui.gameObject.SetActive(true);
                    }
                    Texture2D image = ui.video_big_ui.texture as Texture2D;
                    int height = video.GetHeight();
                    int width = video.GetWidth();

                    // A size change such as 640x480 to 1280x720 destroys the old texture and
                    // creates a new one at the new size. Loading 1280*720*4 bytes into the old
                    // texture would not match its size.
                    if (!image || image.width != width || image.height != height)
                    {
						if (image)
						{
							Object.Destroy(image);
						}
						image = Texture2D.CreateExternalTexture(width, height, GetFormat(), false, true, System.IntPtr.Zero);
						ui.video_big_ui.texture = image;

						MyLog.Log.Invoke("use remote video ({0},{1})",width,height);
                    }

                    if (image)
                    {
                        // The frame is recycled even when the pointer is zero, so each frame taken
                        // from the SDK is handed back.
                        var videoData = video.GetTextureData();
                        if (videoData != System.IntPtr.Zero)
                        {
                            image.LoadRawTextureData(videoData, video.GetWidth() * video.GetHeight() * 4);
                            image.Apply(false);
                        }

                        video.RecycleTextureData();
                    }

                    // Any frame resets the no-data timer, so the loading overlay only returns
                    // after an unbroken gap.
                    noDataTime = 0;
                }
                else
                {
                    // This accumulates ft.deltaTime, which is the frame timer's delta and not
                    // UnityEngine.Time.deltaTime.
                    noDataTime += ft.deltaTime;
                    if (noDataTime > Singleton<TableBaseMgr>.singleton.values.video_MaxNoDataTime && isVideo)
                    {
                        if (!ui.video_loading_ui.gameObject.activeSelf)
                        {
                            ui.video_loading_ui.SetActive(true);
                        }
                        if (ui.video_big_ui.gameObject.activeSelf)
                        {
                            ui.video_big_ui.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        protected override void OnEnd()
        {
            base.OnEnd();

            if (ui.video_loading_ui)
            {
                ui.video_loading_ui.SetActive(false);
            }

            if (ui.video_big_ui)
            {
                ui.video_big_ui.gameObject.SetActive(false);
            }

            MyLog.Log.Invoke("end show video");
        }
    }
}
