/*
 * Settings panel with two on/off sliders. Sound follows GameMain.audioOpen, and video follows the
 * player's game_mode, where mode 1 shows the slider on. Switching to mode 1 needs camera
 * permission; without it a message box offers the system permission settings and sets startCheck.
 * Update then checks the camera permission every 0.1 seconds and, once it is granted, opens a
 * second box whose OK calls ChangeModel(1). Two buttons copy the WeChat and QQ texts to the
 * clipboard and show a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Game.UI
{
    public class SystemSetUI : View
    {
        public Slider VideoSlider;
        public Slider SoundSlider;
        public Text textWeChat;
        public Text textQQ;
        public DisableImage disableVideo;
        public DisableImage disableMusic;
        /// <summary>
        /// Time of the last permission check, so the checks are spaced 0.1 seconds apart.
        /// </summary>
        private float lastTime = 0;
        /// <summary>
        /// Set when the player agrees to open the permission settings; cleared once permission is
        /// granted or the check throws.
        /// </summary>
        private bool startCheck = false;
        /// <summary>
        /// The first permission box, kept so it can be closed when the confirmation box opens.
        /// </summary>
        private MessgeBoxRequest perMsg = null;
        protected override void CreateImp(object val)
        {
            Init();
        }

        private void Init()
        {
            textQQ.text = Singleton<ClientString>.singleton.GetClientString(70209);
            textWeChat.text = Singleton<ClientString>.singleton.GetClientString(70210);
            UpdateGameMode();
            if (GameMain.singleton.audioOpen)
            {
                disableMusic.SetGray(false);
                SoundSlider.value = 1;
            }
            else
            {
                disableMusic.SetGray(true);
                SoundSlider.value = 0;
            }
        }

        /// <summary>
        /// Flips the audio state first, then sets the slider and the gray look to match it.
        /// </summary>
        public void OnClickSound()
        {
            GameMain.singleton.AudioToggle();
            if (GameMain.singleton.audioOpen)
            {
                SoundSlider.value = 1;
                disableMusic.SetGray(false);
            }
            else
            {
                SoundSlider.value = 0;
                disableMusic.SetGray(true);
            }

        }

        /// <summary>
        /// Sets the slider to the current mode, then asks for the other one. Mode 1 gives value 1
        /// and asks for mode 2; any other mode gives 0 and asks for mode 1. The slider shows the
        /// new mode only after the ChangeModel event.
        /// </summary>
        public void OnClickVideo()
        {
            if (Player.Me.data.baseInfo.game_mode == 1)
            {
                VideoSlider.value = 1;
                disableVideo.SetGray(false);
            }
            else
            {
                disableVideo.SetGray(true);
                VideoSlider.value = 0;
            }
            OnModeClick((int)VideoSlider.value+1);
        }

        public void OnQuitClick()
        {
            GameMain.singleton.ReLogin();
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            switch(sevent)
            {
                // Redraws the video slider after the mode change has taken effect.
                case "ChangeModel":
                    UpdateGameMode();
                    break;
            }
        }
        public void Update()
        {
            // Checks only after the player has gone to the permission settings, at most once every
            // 0.1 seconds.
            if (startCheck && Time.time - lastTime > 0.1f)
            {
                lastTime = Time.time;
                bool perStatu = false;
                try
                {
                    perStatu = Game.Platform.PermissionTool.CheckCamera();
                }
                catch (Exception ex)
                {
                    // If the check throws, perStatu stays false and checking stops.
                    MyLog.LogError("SystemSetUI Update ex={0}", ex.Message);
                    startCheck = false;
                }
                if (perStatu)
                {
                    startCheck = false;
                    MessgeBoxRequest msgData = new MessgeBoxRequest(39);
                    msgData.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
                    {
                        if (_event == MessgeBoxRequest.eEvent.eEventOK)
                        {
                            Player.Me.ChangeModel(1);
                        }
                    };
                    // Closes the first box if it is still open, so only the confirmation box stays
                    // up.
                    if (perMsg != null)
                    {
                        perMsg.Close();
                        perMsg = null;
                    }
                    Singleton<MessageBoxMgr>.singleton.Open(msgData);
                }
            }
        }

        public void OnModeClick(int type)
        {
            // Asking for the current mode does nothing.
            if (Player.Me.data.baseInfo.game_mode == type)
            {
                return;
            }
            // Only mode 1 needs the camera; other modes are switched straight away.
            if (type == 1 && !Game.Platform.PermissionTool.CheckCamera())
            {
                MessgeBoxRequest msgData = new MessgeBoxRequest(38);
                msgData.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event) 
                {
                    if(_event== MessgeBoxRequest.eEvent.eEventOK)
                    {
                        startCheck = true;
                        Game.Platform.PermissionTool.OnOpenPermissSet();
                    }
                };
                Singleton<MessageBoxMgr>.singleton.Open(msgData);
                perMsg = msgData;
                return;
            }

            Player.Me.ChangeModel(type);
        }

        /// <summary>
        /// 模式切换
        /// </summary>
        private void UpdateGameMode()
        {
            if (Player.Me.data.baseInfo.game_mode == 1)
            {
                VideoSlider.value = 1;
                disableVideo.SetGray(false);
            }
            else
            {
                disableVideo.SetGray(true);
                VideoSlider.value = 0;
            }
        }

        /// <summary>
        /// 拷贝微信
        /// </summary>
        public void onBtnCopyWeChatClick()
        {
            // A missing or destroyed Text counts as false for a Unity object, so nothing is
            // copied.
            if (textWeChat)
            {
                Game.Platform.ClipboardManager.CopyToClipboard(textWeChat.text);
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60102));
            }
        }

        /// <summary>
        /// 拷贝QQ
        /// </summary>
        public void onBtnCopyQQClick()
        {
            if (textQQ)
            {
                Game.Platform.ClipboardManager.CopyToClipboard(textQQ.text);
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60102));
            }
        }
    }
}
