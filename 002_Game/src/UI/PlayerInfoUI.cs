/*
 * Profile view for a player: name, level, id, age, address, sex, portrait, home-page background,
 * signature, battle totals with win rate, and received gifts with their charm sum. The data
 * arrives as a ChatPlayerInfo at creation or in an OnUpdatePlayerInfo event, and RefreshView
 * rebuilds the whole view from it. base_info and custom_info are shortcuts into that object.
 * Button sets differ for the local player, a friend and anyone else, and most other events patch
 * one field in place. The nested CreateCommand shows a loading overlay until an UpdatePlayerName
 * event sets closeLoading.
 */
namespace Game.UI
{
    using Game;
    using Game.Battles;
    using Game.Battles.Datas;
    using Game.Commands;
    using Game.Data;
    using Game.Platform;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class PlayerInfoUI : View
    {
        /// <summary>
        /// Source of every shown value; the base_info and custom_info properties read through it.
        /// </summary>
        private ChatPlayerInfo player_info;
        public Text playerNameTxt;
        public Text playerLevelTxt;
        public Text playerIdTxt;
        public RawImage playerIcon;
        public Text meilizhiTxt;
        public Transform gift_content;
        public GameObject delFriendBtn;
        public GameObject addFriendBtn;
        public GameObject configrationBtn;
        public Text DeclarationTip;
        public Text Address;
        public Text TotalRound;
        public Text WinRound;
        public Text WinRateRound;
        public Text PlayerAgeText;
        public GameObject imageBoy;
        public GameObject imageGirl;
        public Image imageCustomBg;
        public Button m_btnMainSetting;
        public Button m_btnLogout;
        public Button m_btnSendGift;
        public Image m_iconPlayerVip;
        public Button m_btnCustomConfig;
        public GameObject mParentCustomBg;
        public GameObject m_imgNoGiftBg;
        public GameObject m_btnDetail;
        public GameObject m_btnDetailWindow;
        private LoadHandel load_hand;
        /// <summary>
        /// Set by UpdatePlayerName and polled each frame by CreateCommand, which finishes and
        /// clears it.
        /// </summary>
        private bool closeLoading;
        private CreateCommand command;

        protected override void CreateImp(object val)
        {
            // A missing or wrong-typed argument falls back to an empty ChatPlayerInfo, so
            // player_info itself is not null when RefreshView runs.
            this.player_info = val as ChatPlayerInfo;
            if (this.player_info == null)
            {
                this.player_info = new ChatPlayerInfo();
            }
            this.RefreshView();
        }

        private void ClearParent(Transform parent)
        {
            // Children are copied to a list first, and the list is then walked to destroy them
            // rather than the transform itself.
            List<Transform> children = new List<Transform>();
            foreach (Transform child in parent.transform)
            {
                children.Add(child);
            }
            for (int i = 0; i < children.Count; i++)
            {
                UnityEngine.Object.Destroy(children[i].gameObject);
            }
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            // A null event and "Event_SetHeadFream" get only the base handling.
            if ((sevent != null) && (sevent != "Event_SetHeadFream"))
            {
                if (sevent == "OnUpdatePlayerInfo")
                {
                    // The new info fully replaces the old, so every field is redrawn.
                    this.player_info = obj as ChatPlayerInfo;
                    this.RefreshView();
                }
                else if (sevent != "OnChangeIcon")
                {
                    if (sevent == "ShowSelfCity")
                    {
                        // The payload must be a string; any other type makes the cast throw.
                        this.Address.text = (string) obj;
                    }
                    else if (sevent == "Event_SetRoleFrame")
                    {
                        this.SetHomePage((int) obj);
                    }
                    else if (sevent == "UpdatePlayerName")
                    {
                        // The flag is set before the cast, so a running CreateCommand finishes
                        // even when the payload is not a bool.
                        this.closeLoading = true;
                        bool nameUpdated = false;
                        try
                        {
                            // A failed cast is logged and not rethrown, so the name refresh below
                            // still runs.
                            nameUpdated = (bool) obj;
                        }
                        catch (Exception exception)
                        {
                            MyLog.LogError("MainUI UpdatePlayerName erro={0}", exception.Message);
                        }
                        // Copies the local player's current name into the shown info and its
                        // label.
                        this.base_info.name = Player.Me.baseInfo.name;
                        this.playerNameTxt.text = Player.Me.data.baseInfo.name;
                    }
                    else
                    {
                        if (sevent == "UpdatePlayerGift")
                        {
                            // Example: gift 7 already counted 2 becomes 3, and an id not yet
                            // present starts at 1. The gift list is then rebuilt.
                            int key = (int) obj;
                            if (this.player_info.receive_gifts.ContainsKey(key))
                            {
                                this.player_info.receive_gifts[key]++;
                            }
                            else
                            {
                                this.player_info.receive_gifts[key] = 1;
                            }
                            this.UpdateGift();
                        }
                        else if (sevent == "Event_SetSign")
                        {
                            this.DeclarationTip.text = obj.ToString();
                        }
                        else if (sevent == "Event_SetAge")
                        {
                            this.PlayerAgeText.text = obj.ToString();
                        }
                        else if (sevent == "UpdateRemoveFriendStatus")
                        {
                            Guid guid = (Guid) obj;
                            // The friend buttons change only when the event concerns the player
                            // being shown.
                            if (guid == this.base_info.guid)
                            {
                                this.delFriendBtn.SetActive(false);
                                this.addFriendBtn.SetActive(true);
                            }
                        }
                        else if (sevent == "UpdateAddFriendStatus")
                        {
                            Guid addedGuid = (Guid) obj;
                            if (addedGuid == this.base_info.guid)
                            {
                                this.delFriendBtn.SetActive(true);
                                this.addFriendBtn.SetActive(false);
                            }
                        }
                        else if (sevent == "Event_SetAddress")
                        {
                            int provinceId;
                            // A failed parse leaves provinceId at 0, which is looked up like any
                            // other id.
                            int.TryParse(obj.ToString(), out provinceId);
                            this.Address.text = TableMgr.singleton._Address_Table.getProvinceName(provinceId);
                            if (string.IsNullOrEmpty(this.Address.text))
                            {
                                // Shows a fixed fallback text when the table returns no province
                                // name.
                                this.Address.text = "未知";
                            }
                        }
                        else if (sevent == "Event_SetSex")
                        {
                            this.SetSex((int) obj);
                        }
                    }
                }
                else
                {
                    // On "OnChangeIcon" the portrait reloads from the local player's own icon
                    // data.
                    Resource360StoreHelper.GetIconTexure(base.resources, this.playerIcon, Player.Me.data.baseInfo.icon_id, Player.Me.data.baseInfo.customIcon);
                }
            }
        }

        public void OnAddClick()
        {
            // Sends the local and target guids as a friend application, shows tip 50081 with the
            // target's name, then closes.
            Player.Me.SendToWorldFriend("ApplyFriend", new object[] { Player.Me.guid, this.base_info.guid });
            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(50081, this.base_info.name));
            this.Close();
        }

        public void OnBattleDetailBtnClick()
        {
            Singleton<UIMgr>.singleton.Open("DatasRankingUI", null);
        }

        public void OnCloseClick()
        {
            // Closes through the UI manager using this view's window handle.
            Singleton<UIMgr>.singleton.Close(this.window);
        }

        public void OnClickChangeIcon()
        {
            Singleton<UIMgr>.singleton.Open("chosehead", null);
        }

        public void OnClickGift()
        {
            Singleton<UIMgr>.singleton.Open("GiftGiveUI", this.base_info);
        }

        public void OnClickVudio()
        {
            GameMain.singleton.AudioToggle();
        }

        public void OnConfigrationBtnClick()
        {
            Singleton<UIMgr>.singleton.Open("configurationUI", null);
        }

        public void OnDelClick()
        {
            // Sends both guids to remove the friendship, then closes without waiting for an
            // answer.
            Player.Me.SendToWorldFriend("RemoveFriend", new object[] { Player.Me.guid, this.base_info.guid });
            this.Close();
        }

        private void OnDisable()
        {
            // The manager is checked first; when it exists, any gift window opened from this view
            // is closed as the view is disabled.
            if (Singleton<UIMgr>.singleton != null)
            {
                Singleton<UIMgr>.singleton.Close("GiftGiveUI");
            }
        }

        public void OnQuitClick()
        {
            GameMain.singleton.ReLogin();
        }

        public void LogoutOnClick()
        {
            // Clears the SDK's stored fast login, when an SDK is set, before logging in again.
            // OnQuitClick logs in again without this step.
            if (Singleton<PlatformMgr>.singleton.curSDK != null)
            {
                Singleton<PlatformMgr>.singleton.curSDK.ClearFastLogin();
            }
            GameMain.singleton.ReLogin();
        }

        public void OnReturnClick()
        {
            this.Close();
        }

        public void RefreshView()
        {
            this.playerNameTxt.text = this.base_info.name;
            // The level label is client string 60015 followed by the level number.
            this.playerLevelTxt.text = Singleton<ClientString>.singleton.GetClientString(60015) + this.base_info.level.ToString();
            this.playerIdTxt.text = this.base_info.user_id.ToString();
            this.PlayerAgeText.text = this.custom_info.m_nAge.ToString();
            if (Player.Me.IsVip)
            {
                this.m_iconPlayerVip.gameObject.SetActive(true);
            }
            else
            {
                this.m_iconPlayerVip.gameObject.SetActive(false);
            }
            this.Address.text = string.Empty;
            // An empty address leaves the label blank. A parse failure looks up province 0.
            if (!string.IsNullOrEmpty(this.base_info.m_sAddress))
            {
                int provinceId;
                int.TryParse(this.base_info.m_sAddress, out provinceId);
                this.Address.text = TableMgr.singleton._Address_Table.getProvinceName(provinceId);
            }
            // Background from the Avatar table row for m_nHomePageId. An unknown id leaves the
            // background as it was, and an empty path hides it.
            Avatar_TableItem itemByID = TableMgr.singleton._Avatar_Table.GetItemByID(this.player_info.custom_info.m_nHomePageId);
            if (itemByID != null)
            {
                if (string.IsNullOrEmpty(itemByID.path))
                {
                    this.imageCustomBg.gameObject.SetActive(false);
                }
                else
                {
                    this.imageCustomBg.gameObject.SetActive(true);
                    if (this.mParentCustomBg)
                    {
                        // Old background children are destroyed before the new prefab is added, so
                        // backgrounds do not stack.
                        this.DestroyTrans(this.mParentCustomBg.transform, false, 0);
                    }
                    base.resources.AddGameInstanceAsSubObject(itemByID.path, this.mParentCustomBg.transform);
                }
            }
            if (!string.IsNullOrEmpty(this.custom_info.m_sDeclaration))
            {
                this.DeclarationTip.text = this.custom_info.m_sDeclaration;
            }
            else
            {
                this.DeclarationTip.text = string.Empty;
            }
            this.SetSex(this.custom_info.m_nSex);
            if (this.base_info.guid == Player.Me.guid)
            {
                this.configrationBtn.SetActive(false);
            }
            Resource360StoreHelper.GetIconTexure(base.resources, this.playerIcon, this.base_info.icon_id, this.base_info.customIcon);
            // Totals are summed over every entry of battle_result. Example: entries with 2 wins
            // and 1 fail plus 1 win and 0 fails give 3 wins and 4 rounds.
            int winCount = 0;
            int failCount = 0;
            foreach (KeyValuePair<int, BattleResult> pair in this.player_info.battle_result)
            {
                winCount += pair.Value.win;
                failCount += pair.Value.fail;
            }
            this.TotalRound.text = (winCount + failCount) + string.Empty;
            this.WinRound.text = winCount + string.Empty;
            // With no games the division is skipped and the text is "0%".
            if ((winCount + failCount) != 0)
            {
                float winRate = ((winCount * 1f) / ((winCount + failCount) * 1f)) * 100f;
                // A fraction keeps one decimal, otherwise the value is whole. Example: 2 of 3 wins
                // gives 66.666…, shown as "66.7%"; 3 of 4 gives 75, shown as "75%".
                if ((winRate - ((int) winRate)) > 0f)
                {
                    this.WinRateRound.text = winRate.ToString("f1") + "%";
                }
                else
                {
                    this.WinRateRound.text = ((int) winRate) + "%";
                }
            }
            else
            {
                this.WinRateRound.text = "0%";
            }
            this.UpdateGift();
            // Self-only buttons are hidden first; only the local-player branch below shows them
            // again.
            this.configrationBtn.SetActive(false);
            this.m_btnMainSetting.gameObject.SetActive(false);
            this.m_btnLogout.gameObject.SetActive(false);
            // Three cases set the buttons: the local player, a friend in friendDic, and anyone
            // else.
            if (Player.Me.guid == this.player_info.info.guid)
            {
                this.delFriendBtn.SetActive(false);
                this.addFriendBtn.SetActive(false);
                this.m_btnDetail.SetActive(true);
                this.m_btnDetailWindow.SetActive(true);
                this.m_btnSendGift.gameObject.SetActive(false);
                this.m_btnCustomConfig.gameObject.SetActive(true);
                this.m_btnMainSetting.gameObject.SetActive(true);
                this.m_btnLogout.gameObject.SetActive(true);
                this.configrationBtn.SetActive(true);
            }
            else if (Player.Me.friendDic.ContainsKey(this.player_info.info.guid))
            {
                this.delFriendBtn.SetActive(true);
                this.addFriendBtn.SetActive(false);
                this.m_btnDetail.SetActive(false);
                this.m_btnDetailWindow.SetActive(false);
                this.m_btnCustomConfig.gameObject.SetActive(false);
                this.m_btnSendGift.gameObject.SetActive(true);
            }
            else
            {
                this.m_btnCustomConfig.gameObject.SetActive(false);
                this.m_btnSendGift.gameObject.SetActive(true);
                this.delFriendBtn.SetActive(false);
                this.m_btnDetail.SetActive(false);
                this.m_btnDetailWindow.SetActive(false);
                // With an application already pending in friend_Apply, the add button keeps
                // whatever state it had.
                if (!Player.Me.friend_Apply.ContainsKey(this.player_info.info.guid))
                {
                    this.addFriendBtn.SetActive(true);
                }
            }
        }

        public void SetHomePage(int id)
        {
            // Same rules as the background in RefreshView, for an id carried by an event.
            Avatar_TableItem itemByID = TableMgr.singleton._Avatar_Table.GetItemByID(id);
            if (itemByID != null)
            {
                if (string.IsNullOrEmpty(itemByID.path))
                {
                    this.imageCustomBg.gameObject.SetActive(false);
                }
                else
                {
                    this.imageCustomBg.gameObject.SetActive(true);
                    if (this.mParentCustomBg)
                    {
                        this.DestroyTrans(this.mParentCustomBg.transform, false, 0);
                    }
                    base.resources.AddGameInstanceAsSubObject(itemByID.path, this.mParentCustomBg.transform);
                }
            }
        }

        public void SetSex(int sex)
        {
            // 1 shows the boy image; any other value, including 0, shows the girl image.
            if (sex == 1)
            {
                this.imageBoy.SetActive(true);
                this.imageGirl.SetActive(false);
            }
            else
            {
                this.imageGirl.SetActive(true);
                this.imageBoy.SetActive(false);
            }
        }

        public void SettingOnClick()
        {
            Singleton<UIMgr>.singleton.Open("BattleSystemUI", null);
        }

        private void UpdateGift()
        {
            // Existing gift items are deleted before the list is rebuilt, so repeated calls do not
            // duplicate them.
            meiliitem[] componentsInChildren = this.gift_content.GetComponentsInChildren<meiliitem>();
            for (int k = 0; k < componentsInChildren.Length; k++)
            {
                base.resources.DeleteInstance(componentsInChildren[k].gameObject, false);
            }
            int totalCharm = 0;
            // Gift ids without a table row get no item and add no charm.
            foreach (KeyValuePair<int, int> pair in this.player_info.receive_gifts)
            {
                Gift_TableItem itemByID = TableMgr.singleton.gift_table.GetItemByID(pair.Key);
                if (itemByID != null)
                {
                    GameObject giftObj = base.resources.AddGameInstanceAsSubObject("UI/Main/meiliitem", this.gift_content);
                    if (giftObj != null)
                    {
                        meiliitem component = giftObj.GetComponent<meiliitem>();
                        if (component != null)
                        {
                            component.SetGiftData(pair.Key, pair.Value);
                            // Charm is the gift's table charm times its count. Example: charm 5
                            // received 3 times adds 15.
                            totalCharm += itemByID.charm * pair.Value;
                        }
                    }
                }
            }
            this.m_imgNoGiftBg.SetActive(false);
            // The no-gift background depends on the dictionary count, not on how many items were
            // spawned.
            if (this.player_info.receive_gifts.Count <= 0)
            {
                this.m_imgNoGiftBg.SetActive(true);
            }
            this.meilizhiTxt.text = totalCharm.ToString();
            // Applies the same friend-button rules as RefreshView, so events that rebuild gifts
            // keep the buttons consistent.
            if (Player.Me.guid == this.base_info.guid)
            {
                this.delFriendBtn.SetActive(false);
                this.addFriendBtn.SetActive(false);
            }
            else if (Player.Me.friendDic.ContainsKey(this.base_info.guid))
            {
                this.delFriendBtn.SetActive(true);
                this.addFriendBtn.SetActive(false);
            }
            else
            {
                this.delFriendBtn.SetActive(false);
                if (!Player.Me.friend_Apply.ContainsKey(this.base_info.guid))
                {
                    this.addFriendBtn.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Throws if player_info is null, which CreateImp prevents at creation.
        /// </summary>
        public PlayerInfo base_info
        {
            get
            {
                return this.player_info.info;
            }
        }

        public CustomizationData custom_info
        {
            get
            {
                return this.player_info.custom_info;
            }
        }

        /// <summary>
        /// Timed command that shows a loading overlay from start to end and finishes once the view
        /// sets closeLoading.
        /// </summary>
        public class CreateCommand : BaseCommand
        {
            private PlayerInfoUI infoUi;
            private LoadHandel hand;

            /// <summary>
            /// Passes the table value client_max_connec_timeout, as a float, to the base command.
            /// </summary>
            public CreateCommand(PlayerInfoUI ui) : base((float) Singleton<TableBaseMgr>.singleton.values.client_max_connec_timeout)
            {
                this.infoUi = ui;
            }

            protected override void OnEnd()
            {
                base.OnEnd();
                // The overlay closes however the command ends.
                if (this.hand != null)
                {
                    this.hand.Close();
                    this.hand = null;
                }
            }

            protected override void OnStart()
            {
                // The overlay opens before the base start runs.
                this.hand = Singleton<LoadingUIMgr>.singleton.Open();
                base.OnStart();
            }

            protected override void OnUpdate(FrameTimer ft)
            {
                base.OnUpdate(ft);
                // Runs each frame. Unity's overloaded equality is also true for a destroyed view,
                // so the command ends then as well.
                if ((this.infoUi == null) || this.infoUi.closeLoading)
                {
                    base.ToFinish();
                    // Comparing the raw reference still clears the flag on a view object that
                    // Unity has destroyed but that is still referenced.
                    if ((object) this.infoUi != null)
                    {
                        this.infoUi.closeLoading = false;
                    }
                }
            }
        }
    }
}
