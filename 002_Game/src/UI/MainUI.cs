/*
 * Main lobby view. On creation, Init fills in the player's name, level, currency, head icon, VIP
 * tint and a row of experience stars. It also starts delayed badge-animation checks and registers
 * a recurring gift-pack countdown with TimeMgr, which Destroy removes again. OnEvent handles named
 * events by refreshing the matching part of the screen. Buttons open other views by name. Creating
 * or finding a room first checks the player's punishment state and video permission. The
 * permission dialog starts a poll in Update that closes it once permission is granted.
 */
using Game.Platform;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Game.Data;
using Game.Messages;
namespace Game.UI
{
    public class MainUI : View
    {
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private PlayerIcon rawImgHeadIcon;
        [SerializeField]
        private Text txtLv;
        [SerializeField]
        private Transform expFrame;      
        [SerializeField]
        private Text txtMsgCount;
        [SerializeField]
        private GameObject objFriendMsg;
        [SerializeField]
        private GameObject objGift;
        [SerializeField]
        private Text txtGiftTime;
        [SerializeField]
        public GameObject AnchorActivity;
        [SerializeField]
        private Text txtRmb;
        [SerializeField]
        private DisableImage vipImg;
        [SerializeField]
        private Animation libaoAnima;

        public Button m_btnSetting;
        public Animation m_animChoujiang;
        public Animation m_animAchievement;

        /// <summary>
        /// Registration of RefreshGift with TimeMgr; null while not registered. RefreshGift itself
        /// can clear it through RemoveGiftHandle.
        /// </summary>
        TimeBaseMgr.IEventHandle giftHandle;
        /// <summary>
        /// Time.time of the last permission poll, used to throttle the poll in Update.
        /// </summary>
        float lastTime=0f;
        /// <summary>
        /// Set when the player accepts the permission dialog; Update polls the video permission
        /// only while this is true.
        /// </summary>
        bool startCheck = false;
        /// <summary>
        /// Most recent permission dialog, closed once the poll reports permission.
        /// </summary>
        MessgeBoxRequest perMsg;

        protected override void CreateImp(object val)
        {
            Init();
        }        

        public override void BecomeTopView()
        {
            base.BecomeTopView();
            // Recounts unread chat messages each time the lobby returns to the top of the view
            // stack.
            Player.Me.chat.TotalUnReadCount();
        }

        /// <summary>
        /// Init starts this as a coroutine, so the draw badge is first evaluated 0.1 s after
        /// creation.
        /// </summary>
        IEnumerator UpdateChoujiangAnimIE()
        {
            yield return new WaitForSeconds(0.1f);
            UpdateChoujiangAnim();
        }

        public void UpdateChoujiangAnim()
        {
            // The badge animation plays while a draw is available. Stopping a legacy Animation
            // leaves the object at its last sampled scale, so the scale is put back to one.
            if (ChoujiangModel.Instance.IsCanChou())
            {
                m_animChoujiang.Play();
            }
            else
            {
                m_animChoujiang.Stop();
                m_animChoujiang.transform.localScale = Vector3.one;
            }
        }

        public void UpdateChengjiuAnim()
        {
            if (AchievementModel.Instance.IsHas())
            {
                m_animAchievement.Play();
            }
            else
            {
                m_animAchievement.Stop();
                m_animAchievement.transform.localScale = Vector3.one;
            }
        }

        IEnumerator UpdateChengjiuAnimIE()
        {
            yield return new WaitForSeconds(0.1f);
            UpdateChengjiuAnim();
        }

        /// <summary>
        /// Shows message box 58 at most once: after the guide has started and the FirstBattle key
        /// exists. The SettingChengjiu key is stored before the box opens, so later calls skip it.
        /// Choosing OK opens configurationUI.
        /// </summary>
        public void CheckSetting()
        {
            //引导后，关闭界面检查～
            if (GuideModel.Instance.Start == 1 && GuideModel.Instance.IsExit("FirstBattle"))
            {
                if (!GuideModel.Instance.IsExit("SettingChengjiu"))
                {
                    GuideModel.Instance.SetKey("SettingChengjiu");
                    var messgeRequest = Singleton<MessageBoxMgr>.singleton.ShowReplaceMsgBox(58, true);
                    messgeRequest.MessageBoxEvent += (_Event) =>
                    {
                        if (_Event == MessgeBoxRequest.eEvent.eEventOK)
                        {
                            Singleton<UIMgr>.singleton.Open("configurationUI", true);
                        }
                    };
                }
            }
        }

        /// <summary>
        /// Runs once from CreateImp; the settings listener is added here without being removed
        /// first.
        /// </summary>
        void Init()
        {          
            m_btnSetting.onClick.AddListener(SettingOnClick);
            StartCoroutine(UpdateChoujiangAnimIE());
            StartCoroutine(UpdateChengjiuAnimIE());
            CheckSetting();
            RefreshVipState();
            Singleton<BackgroundAudioManager>.singleton.PlaySound(101);

            txtName.text = StringHelper.ComputNameAndCook(Player.Me.baseInfo.name);
            txtLv.text = Player.Me.baseInfo.level.ToString();
            
            rawImgHeadIcon.SetPlayerIcon(Player.Me.baseInfo);
            txtRmb.text = Player.Me.baseInfo.rmb.ToString();
            Rolelevel_TableItem item = TableMgr.singleton._Rolelevel_Table.GetItemByID(Player.Me.baseInfo.level);
            // Without a level row, Init returns here. The stars, the unread chat count and the
            // gift timer are then all skipped for this view.
            if (item == null)
            {
                return;
            }

            // Builds one star per victory slot of the level and lights the first exp of them. With
            // victory 5 and exp 3, stars 1 to 3 are lit and 4 to 5 are dimmed.
            for (int i = 0; i < item.victory; i++)
            {
                GameObject go = resources.AddGameInstanceAsSubObject("UI/Main/ExpIcon", expFrame);
                if (go == null)
                {
                    continue;
                }

                ExpIcon expIcon = go.GetComponent<ExpIcon>();
                if (expIcon == null)
                {
                    continue;
                }
                if (i + 1 > Player.Me.baseInfo.exp)
                {
                    expIcon.SetEnable(false);
                }
                else
                {
                    expIcon.SetEnable(true);
                }
            }

            // 好友未读消息
            Player.Me.chat.TotalUnReadCount();
            // Registered only if not already held, so a second Init does not add a second
            // countdown.
            if (giftHandle == null)
            {
                giftHandle = TimeMgr.singleton.AddEvent(1, RefreshGift);
            }
        }

        private void StopliBaoAnimation()
        {
            libaoAnima.Stop();
        }

        /// <summary>
        /// Has three outcomes. When every gift day is used, the gift button is hidden and the timer
        /// removed. When today's packs are taken, it shows text 50071. Otherwise it shows the
        /// countdown to the next pack. With a day limit of 7, a count of 7 with nextGiftPack -1
        /// hides the button, while a count of 5 with -1 means only today is done.
        /// </summary>
        void RefreshGift(TimeInfo t)
        {
            // 没有
            if (Player.Me.data.giftPack.getDayCount > TableMgr.singleton.values.get_gift_pack_day_count
                 || (Player.Me.data.giftPack.getDayCount == TableMgr.singleton.values.get_gift_pack_day_count
                 && Player.Me.data.giftPack.nextGiftPack < 0))
            {
                objGift.SetActive(false);
                RemoveGiftHandle();
                StopliBaoAnimation();
                return;
            }
            // 今天领完了
            if (Player.Me.data.giftPack.nextGiftPack < 0)
            {
                txtGiftTime.text = Singleton<ClientString>.singleton.GetClientString(50071);
                StopliBaoAnimation();
                return;
            }

            var giftItem = TableMgr.singleton.giftpack_table.GetPacks(Player.Me.data.giftPack.nextGiftPack);
            if (giftItem == null)
            {
                MyLog.LogError("OpenGiftPacks not fount id={0}", Player.Me.data.giftPack.nextGiftPack);
                StopliBaoAnimation();
                return;
            }
            // Remaining seconds equal the pack's wait time minus the time since the last claim.
            // With time 300 and 250 s elapsed, diff is 50 and shows "00:50". With 320 s elapsed,
            // diff is -20, so the pack is ready and the animation plays.
            var diff = giftItem.time - (t.second - Player.Me.data.giftPack.lastGetTime);
            if (diff <= 0)
            {
                libaoAnima.Play();
                txtGiftTime.text = Singleton<ClientString>.singleton.GetClientString(50072);
            }
            else
            {
                StopliBaoAnimation();
                var m = diff / 60;
                var s = diff % 60;
                // Minutes are not wrapped into hours: 3725 s shows "62:05".
                txtGiftTime.text = string.Format("{0:D2}:{1:D2}", m, s);
            }
        }

        public void ClickOpenVip()
        {
            Singleton<UIMgr>.singleton.Open("memberUI");
        }

        public void OnSelectAreaClick()
        {
            Singleton<UIMgr>.singleton.Open("AreaUI");
        }

        public void OnClickGift()
        {
            Singleton<UIMgr>.singleton.Open("GiftUI");
        }

        public void OnClickGonglve()
        {
            Singleton<UIMgr>.singleton.Open("RuleUI");
        }

        public void OnClickChouJiang()
        {
            Singleton<UIMgr>.singleton.Open("ChouJiangUI");
        }

        public void OnOpenBattleLog()
        {
            Singleton<UIMgr>.singleton.Open("BattleLogUI");
        }

        public override void OnEvent(string sevent, object obj)
        {
            // The base View handling runs before this view's own cases.
            base.OnEvent(sevent, obj);

            switch (sevent)
            {
                case "OnChangeIcon":
                    rawImgHeadIcon.SetPlayerIcon(Player.Me.baseInfo);
                    break;
                case "OnChangeFrame":
                case "Event_SetHeadFream":
                    rawImgHeadIcon.SetPlayerIcon(Player.Me.baseInfo);
                    break;
                case "UpdatePlayerName":
                    // The payload should be a bool. Any other payload is logged and leaves the
                    // name unchanged.
                    bool nameUpdated = false;
                    try
                    {
                        nameUpdated = (bool)obj;
                    }
                    catch (Exception ex)
                    {
                        MyLog.LogError("MainUI UpdatePlayerName erro={0}", ex.Message);
                    }
                    if (nameUpdated)
                    {
                        txtName.text = StringHelper.ComputNameAndCook(Player.Me.baseInfo.name);
                    }
                    break;
                case "RefreshGiftPack":
                    // Refreshes immediately with the current time instead of waiting for the next
                    // timer tick.
                    RefreshGift(TimeMgr.singleton.curTime);
                    break;
                case "UpdatePlayerRmb":
                    txtRmb.text = Player.Me.baseInfo.rmb.ToString();
                    break;
                case "BecomeVip":
                    RefreshVipState();
                    break;
                case "Event_CloseWindow":
                    // Rechecks both badges whenever another window closes, since closing one may
                    // have used a draw or claimed an achievement.
                    UpdateChoujiangAnim();
                    UpdateChengjiuAnim();
                    break;
            }
        }

        void RefreshVipState()
        {
            vipImg.SetGray(!Player.Me.IsVip);
        }

        public override void Destroy()
        {
            base.Destroy();
            // The gift timer is unregistered after the base teardown.
            RemoveGiftHandle();
        }

        void RemoveGiftHandle()
        {
            // The null checks make repeat calls harmless: RefreshGift and Destroy can both reach
            // this. They also skip the call when TimeMgr no longer exists.
            if (giftHandle != null && TimeMgr.singleton != null)
            {
                TimeMgr.singleton.RemoveEvent(giftHandle);
                giftHandle = null;
            }
        }

        public void OnJoinGameClick()
        {
            // cd没到
            if (TimeMgr.singleton.second < Player.Me.quicklyCDTime)
            {
                // 冷却中
                Singleton<UIMgr>.singleton.Open("QuicklyCdUI");
                return;
            }
        }

        /// <summary>
        /// 测试按钮,用于测试一些功能
        /// </summary>
        public void onTestBtnClick()
        {
            Debug.Log("onTestBtnClick");
        }
        /// <summary>
        /// Runs every frame. It shows the tip-off kick notice once and clears its flag, calls
        /// WeChatShare.JoinRoomByUrl, and polls the video permission while startCheck is set.
        /// </summary>
        public void Update()
        {
            if (Player.Me != null && Player.Me.m_bKickForTipoff == true)
            {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60106));
                Player.Me.m_bKickForTipoff = false;
            }

            WeChatShare.JoinRoomByUrl();

            // Throttles the poll to one check per 0.1 s of Time.time.
            if (startCheck && Time.time - lastTime > 0.1f)
            {
                lastTime = Time.time;
                bool result = false;
                try
                {
                    result = PermissionTool.CheckVido(true);
                }
                catch (Exception ex)
                {
                    MyLog.LogError("MainUI Update ex={0}", ex.Message);
                    // A failing check stops polling for good, until the dialog is accepted again.
                    startCheck = false;
                }


                // Once permission is granted, polling stops and the dialog that asked for it is
                // closed.
                if (result)
                {
                    startCheck = false;
                    if (perMsg != null)
                    {
                        perMsg.Close();
                    }
                }
            }
        }

        void LateUpdate()
        {
            // Asks the name Text to rebuild after a font texture change, every frame.
            txtName.FontTextureChanged();
        }

        /// <summary>
        /// Opens message box 47. OK starts the permission poll and opens the system permission
        /// settings. The box is kept in perMsg so Update can close it, and the request is logged
        /// with the player's account.
        /// </summary>
        public void OpenPermission()
        {
            var msg = new MessgeBoxRequest(47, true);
            msg.MessageBoxEvent += (_event) =>
            {
                if (_event == MessgeBoxRequest.eEvent.eEventOK)
                {
                    startCheck = true;
                    PermissionTool.OnOpenPermissSet();
                }
            };

            Singleton<MessageBoxMgr>.singleton.Open(msg);
            perMsg = msg;

            var logData = new Dictionary<string, object>();
            logData.Add("account", Player.Me.data.baseInfo.account);
            Singleton<UnityLogMgr>.singleton.WriteLog("MainUIOpenPermission", logData);
        }

        public void OnCreateGameClick()
        {
            // Punished players get the tip-off notice instead of the room setup.
            if (Player.Me.isInPunish())
            {
                Singleton<UIMgr>.singleton.Open("TipoffTipsUI");
                return;
            }

            if (PermissionTool.CheckVido(true))
            {
                // With video permission, the model can switch automatically: 1 when the camera is
                // also allowed, 2 otherwise. Without it, the permission dialog opens and room
                // setup is not shown.
                if (Player.Me.AutoChangeModel())
                {
                    Player.Me.ChangeModel(PermissionTool.CheckCamera() ? 1 : 2);
                }
            }
            else
            {
                OpenPermission();
                return;
            }
            Singleton<UIMgr>.singleton.Open("RoomSetUI");
        }


        public void OnFindTeamClick()
        {
            // Applies the same punishment and permission gate as creating a room, then opens the
            // room finder.
            if (Player.Me.isInPunish())
            {
                Singleton<UIMgr>.singleton.Open("TipoffTipsUI");
                return;
            }

            if (PermissionTool.CheckVido(true))
            {
                if (Player.Me.AutoChangeModel())
                {
                    Player.Me.ChangeModel(PermissionTool.CheckCamera() ? 1 : 2);
                }
            }
            else
            {
                OpenPermission();
                return;
            }
            Singleton<UIMgr>.singleton.Open("FindRoomUI");
        }

        public void OnStudyClick()
        {
            Singleton<UIMgr>.singleton.Open("StudyUI");
        }

        public void OnAnnouncementClick()
        {
            Player.Me.SendR("GetAnnouncement").OnResult = (obj) =>
            {
                Singleton<UIMgr>.singleton.Open("AnnouncementUI", obj);
            };
        }

        public void OnPlayerInfoClick()
        {
            Player.Me.SendR("GetPlayerInfo").OnResult = (ret) =>
            {
                var result = ret as ChatPlayerInfo;
                if (result != null)
                {
                    Singleton<UIMgr>.singleton.Open("configurationzhuyeUI", result);
                }
                else
                {
                    MyLog.LogError("OnPlayerInfoClick GetBattleResult return null");
                }
            };
        }

        public void OnRankingClick()
        {
            Singleton<UIMgr>.singleton.Open("rankingsUI");
        }

        public void OnBattleDataClick()
        {
            Singleton<UIMgr>.singleton.Open("DatasRankingUI");
        }

        public void OnFriendClick()
        {
            // If the unread badge was showing, the unread state is sent before the friend view
            // opens, and the badge is then hidden.
            if (objFriendMsg.activeSelf)
            {
                Player.Me.chat.UnReadCountJson();
            }
            Singleton<UIMgr>.singleton.Open("FriendUI");
            objFriendMsg.SetActive(false);
        }

        public void OnHideObjFriendMsg()
        {
            objFriendMsg.SetActive(false);
        }

        public void ShowFriendMsg(int count)
        {
            // The badge total adds pending friend applications to the unread count: 2 unread plus
            // 1 application shows "3".
            count += Player.Me.friend_Receive_Apply.Count;
            if (count > 0)
            {
                txtMsgCount.text = count.ToString();
                objFriendMsg.SetActive(true);
            }
            else
            {
                objFriendMsg.SetActive(false);
            }
            MyLog.Log("ShowFriendMsg {0}", count);
        }

        public void OnSystemClick()
        {
            Singleton<UIMgr>.singleton.Open("SystemSetUI");
        }

        public void OnRechargeClick()
        {
            Singleton<UIMgr>.singleton.Open("RechargeUI");
        }

        public void OnAchieveClick()
        {
            // Copies fresh player info from the server onto Player.Me.data before opening
            // AchievementUI, whose state checks read from Player.Me. A null reply is logged and
            // nothing opens.
            Player.Me.SendR("GetPlayerInfo").OnResult = (ret) =>
            {
                var result = ret as ChatPlayerInfo;

                if (result != null)
                {
                    Player.Me.data.baseInfo = result.info;
                    Player.Me.data.mBattleResult = result.battle_result;
                    Player.Me.data.mReceiveGift = result.receive_gifts;
                    Player.Me.data.customizationdata = result.custom_info;
                    Singleton<UIMgr>.singleton.Open("AchievementUI");
                }
                else
                {
                    MyLog.LogError("OnPlayerInfoClick GetBattleResult return null");
                }
            };
        }

        public void OnAnchoClick()
        {
            // Three requests are chained: each callback sends the next, so AnchorUI opens only
            // after all three replies. Replies of an unexpected type become null fields through
            // the as casts.
            Player.Me.SendToWorld("GetAnchorInfoList").OnResult += (anchorListRet) =>
            {
                Player.Me.SendR("GetPlayerDrabeViaInfo").OnResult += (supportListRet) =>
                {
                    Player.Me.SendToWorld("GetActivityDesc").OnResult += (activityDescRet) =>
                    {
                        var Param = new AnchorUIParam();
                        Param.anchorList = anchorListRet as List<AnchorInfo>;
                        Param.supportList = supportListRet as List<Guid>;
                        Param.text = activityDescRet as string;
                        Singleton<UIMgr>.singleton.Open("AnchorUI", Param);
                    };
                };
            };
        }

        public void OnTestMengYan()
        {
            // Opens the preview view and puts it into FaceU preview mode.
            var ui = Singleton<UIMgr>.singleton.Open("MengyanUIPreview");
            var fa = ui as FaceUUI;
            fa.SetMode(FaceUMode.PREVIEW);
        }

        void OnApplicationFocus(bool focus)
        {
            // Enables the UICamera's AudioListener only while the app has focus, muting audio in
            // the background.
            var listener = GameObject.Find("UICamera").GetComponent<AudioListener>();
            if (listener != null)
                listener.enabled = focus;
        }

        void SettingOnClick()
        {
            // Opens the settings view without the extra true flag that CheckSetting passes.
            Singleton<UIMgr>.singleton.Open("configurationUI");
        }
    }
}
