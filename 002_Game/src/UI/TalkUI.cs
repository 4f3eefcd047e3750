/*
 * Lobby control bar used before a battle. It holds the current player and room data and sends
 * ready and start-match requests, switching each pair of buttons to match. It also sends
 * push-to-talk audio messages and opens the battle record playback and the invite screen.
 * OnReadyClick checks permissions first. If one is missing, it shows a message box and sets a
 * flag; Update then checks every 0.1 seconds until the permission is granted, and either closes
 * the box or offers the camera choice that leads to ReadyClick. Most actions stop when there is no
 * player or the battle has already started.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class TalkUI : UIItemWidget
    {
        public GameObject open_log;
        public GameObject close_log;
        public Animator anim;
        public GameObject start_btn;
        public GameObject cancel_start_btn;
        public GameObject ready_btn;
        public GameObject cancel_ready_btn;
        public GameObject invite_btn;
        public Button log_btn;

        /// <summary>
        /// Record passed to the playback view; the log button can only be pressed while this is not
        /// null.
        /// </summary>
        private Game.Data.BattleRecords mBattleRecord;

        private Game.Battles.Objects.PlayerObj curPlayer;
        /// <summary>
        /// View returned by the last Open of "BattlePlayBack"; OnCloseLogClick closes it.
        /// </summary>
        View record_ui;
        float lastTime = 0;
        /// <summary>
        /// Turned on when the user chooses OK in the camera box; UpdateCame then checks the camera,
        /// using lastTime to limit how often.
        /// </summary>
        bool startCheck = false;
        /// <summary>
        /// Camera request box from OnReadyClick; it is closed when a later check succeeds.
        /// </summary>
        MessgeBoxRequest perMsg;
        /// <summary>
        /// Box opened by OpenPermission when CheckVido fails. mesOpenPerOpen keeps UpdateVedio
        /// checking until it succeeds, and openLastTime limits how often.
        /// </summary>
        private MessgeBoxRequest mesOpenPerBox;
        private bool mesOpenPerOpen = false;
        private float openLastTime;

        /// <summary>
        /// Room id, password and capacity. They go unchanged to the invite screen and set the
        /// minimum needed to start matching.
        /// </summary>
        RoomMessage room_msg = new RoomMessage();
        public void SetRecord(Game.Data.BattleRecords record)
        {
            mBattleRecord = record;
            if (mBattleRecord != null)
            {
                log_btn.interactable = true;
            }
            else
            {
                log_btn.interactable = false;
            }
        }

        public void SetPlayer(Game.Battles.Objects.PlayerObj ply)
        {
            curPlayer = ply;
        }
        public void SetRoomData(int _id, int _password, int _player_count)
        {
            room_msg.roomid = _id;
            // The password is stored in the message as a string.
            room_msg.password = _password.ToString();
            room_msg.player_count = _player_count;
        }

        public void OnOpenLogClick()
        {
            if(mBattleRecord == null)
            {
                return;
            }

            // Opens playback only if it is not already open, so repeated clicks do not pile up
            // views.
            if (Singleton<UIMgr>.singleton.Find("BattlePlayBack") == null)
            {
                record_ui = Singleton<UIMgr>.singleton.Open("BattlePlayBack", mBattleRecord);
            }
        }

        public void OnCloseLogClick()
        {
            record_ui.Close();
            open_log.SetActive(true);
            close_log.SetActive(false);
        }

        public void OnTalkPressDown()
        {
            if(curPlayer == null)
            {
                return;
            }
            // Push-to-talk is ignored once the battle has started.
            if (curPlayer.scene.battleStart)
            {
                return;
            }
            anim.Play("microphone");
            curPlayer.SendR("PlayAudio");        
        }

        public void OnTalkPressUp()
        {
            if(curPlayer == null)
            {
                return;
            }
            if (curPlayer.scene.battleStart)
            {
                return;
            }
            anim.Play("none");
            curPlayer.SendR("StopAudio");
        }

        public void Update()
        {
            UpdateCame();
            UpdateVedio();
        }

        private void UpdateCame()
        {
            if (startCheck)
            {
                // Checks at most once every 0.1 seconds of game time, not every frame.
                if (UnityEngine.Time.time - lastTime > 0.1f)
                {
                    lastTime = UnityEngine.Time.time;
                    bool check = false;
                    try
                    {
                        check = Game.Platform.PermissionTool.CheckCamera();
                    }
                    catch (System.Exception ex)
                    {
                        // If the check throws, checking stops and check stays false, so no box is
                        // shown.
                        MyLog.LogError("SystemSetUI Update ex={0}", ex.Message);
                        startCheck = false;
                    }
                    if (check)
                    {
                        startCheck = false;
                        // Once the camera is allowed, box 41 lets the user pick a mode. OK calls
                        // ChangeModel(1) and returns without readying. Cancel calls ChangeModel(2)
                        // and then readies. Any other event readies without changing mode.
                        MessgeBoxRequest msg = new MessgeBoxRequest(41, true);
                        msg.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
                        {
                            if (_event == MessgeBoxRequest.eEvent.eEventOK)
                            {
                                Player.Me.ChangeModel(1);
                                return;
                            }
                            else if (_event == MessgeBoxRequest.eEvent.eEventCancel)
                            {
                                Player.Me.ChangeModel(2);
                                
                            }
                            ReadyClick();
                        };
                        // Closes the earlier camera request box before the new one opens.
                        if (perMsg != null) { perMsg.Close(); perMsg = null; }
                        Singleton<MessageBoxMgr>.singleton.Open(msg);
                    }
                }
            }
        }
        private void UpdateVedio()
        {
            if (mesOpenPerOpen)
            {
                if (UnityEngine.Time.time - openLastTime > 0.1f)
                {
                    openLastTime = UnityEngine.Time.time;
                    bool check = false;
                    try
                    {
                        check = Game.Platform.PermissionTool.CheckVido(true);
                    }
                    catch (System.Exception ex)
                    {
                        MyLog.LogError("TalkUI Update ex={0}", ex.Message);
                        mesOpenPerOpen = false;
                    }
                    // Checking ends on success, but nothing here calls ReadyClick, so the user has
                    // to press ready again.
                    if (check)
                    {
                        mesOpenPerOpen = false;
                        if (mesOpenPerBox != null)
                        {
                            mesOpenPerBox.Close();
                        }
                    }
                }
            }
        }

        public void OpenPermission()
        {
            // Closes any earlier box so only one request is open at a time.
            if (mesOpenPerBox != null)
                mesOpenPerBox.Close();

            mesOpenPerBox = new MessgeBoxRequest(47, true);
            mesOpenPerBox.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
            {
                if (_event == MessgeBoxRequest.eEvent.eEventOK)
                {
                    Game.Platform.PermissionTool.OnOpenPermissSet();
                }
            };
            Singleton<MessageBoxMgr>.singleton.Open(mesOpenPerBox);

            // Starts the checks in UpdateVedio; pressing OK in the box calls
            // PermissionTool.OnOpenPermissSet.
            mesOpenPerOpen = true;
            // Logs the request with the platform id and the account.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("platformid", Singleton<Game.Platform.PlatformMgr>.singleton.curSDK.platform.id);
            dic.Add("account", Player.Me.data.baseInfo.account);
            Singleton<UnityLogMgr>.singleton.WriteLog("OnReadyAudioPermission",dic);
        }

        public void OnReadyClick()
        {
            if(curPlayer == null)
            {
                return;
            }

            // Order of checks: CheckVido first, then the camera only for game_mode 1; any other
            // mode readies with no camera check.
            if (!Game.Platform.PermissionTool.CheckVido(false))
            {
                OpenPermission();
                return;
            }
            if(Player.Me.data.baseInfo.game_mode == 1)
            {
                if (!Game.Platform.PermissionTool.CheckCamera())
                {
                    // Box 40: OK starts camera checking and calls OnOpenPermissSet; Cancel
                    // switches to mode 2 and readies at once. perMsg keeps the box so the camera
                    // check can close it.
                    MessgeBoxRequest msg = new MessgeBoxRequest(40, true);
                    msg.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
                    {
                        if (_event == MessgeBoxRequest.eEvent.eEventOK)
                        {
                            startCheck = true;
                            Game.Platform.PermissionTool.OnOpenPermissSet();
                        }
                        else if (_event == MessgeBoxRequest.eEvent.eEventCancel)
                        {
                            Player.Me.ChangeModel(2);
                            ReadyClick();
                        }
                    };
                    Singleton<MessageBoxMgr>.singleton.Open(msg);
                    perMsg = msg;
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("account", Player.Me.data.baseInfo.account);
                    dic.Add("platformid", Singleton<Game.Platform.PlatformMgr>.singleton.curSDK.platform.id);
                    Singleton<UnityLogMgr>.singleton.WriteLog("OnReadyCameraPermission",dic);
                }
                else
                {
                    ReadyClick();
                }
            }
            else
            {
                ReadyClick();
            }
            
        }

        void ReadyClick()
        {
            if (curPlayer == null)
            {
                return;
            }

            if (curPlayer.scene.battleStart)
            {
                return;
            }
            // The buttons switch on the client straight away; the result of the request is not
            // checked here.
            curPlayer.SendR("BattleReady", true);
            ready_btn.SetActive(false);
            cancel_ready_btn.SetActive(true);
        }

        public void OnCancelReadyClick()
        {
            if(curPlayer == null)
            {
                return;
            }

            if (curPlayer.scene.battleStart)
            {
                return;
            }
            curPlayer.SendR("BattleReady", false);
            ready_btn.SetActive(true);
            cancel_ready_btn.SetActive(false);
        }  
       
        public void OnStartClick()
        {
            if(curPlayer == null)
            {
                return;
            }
            if (curPlayer.scene.battleStart)
            {
                return;
            }
            // Players who are not VIP need at least a third of the capacity, using integer
            // division. With player_count 12 the scene needs at least 4 objects; with 10 it needs
            // 3.
            if (!Player.Me.IsVip && curPlayer.scene.objCount < room_msg.player_count / 3)
            {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(50088, room_msg.player_count / 3));
                return;
            }

            // true starts matching; OnCancelStartClick sends false and switches the buttons back.
            curPlayer.SendR("BattleStartMatch", true);
            start_btn.SetActive(false);
            cancel_start_btn.SetActive(true);
        }

        public void OnCancelStartClick()
        {
            if(curPlayer == null)
            {
                return;
            }

            if (curPlayer.scene.battleStart)
            {
                return;
            }
            curPlayer.SendR("BattleStartMatch", false);
            start_btn.SetActive(true);
            cancel_start_btn.SetActive(false);
        }

        public void OnInviteClick()
        {
            Singleton<UIMgr>.singleton.Open("InviteFriendUI", room_msg);
        }
    }
}
