/*
 * Fills a player-profile popup opened from the battle room with a ChatPlayerInfo, and shows or
 * disables its buttons according to the local player's role and the battle state. CreateImp asks
 * the open BattleMainUI for the viewed player's seat and whether the local player owns the room,
 * stores both, and then runs Init. Init writes the name, frame, win rate, sex, age and province,
 * and sets up the report, kick and add-friend buttons. Init runs again when an OnUpdatePlayerInfo
 * event arrives. The click handlers read the stored info and seat to add a friend, kick the player
 * or open a report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Battles.Datas;
using Game.Data;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Game.Battles.Scenes;
using Game.Battles.Objects;

namespace Game
{
    public class chakanwanjiaUI : View
    {
        #region 控件
        [SerializeField] private Button m_btnAddFriend;         //添加好友按钮
        [SerializeField] private Button m_btnKickPlayer;        //踢出对战按钮
        [SerializeField] private Button m_btnAddFriendNoKick;   //添加好友但不是房主，踢出对战按钮隐藏
        [SerializeField] private Button m_btnTipoff;            //匿名举报
        [SerializeField] private Image m_imgBoy;
        [SerializeField] private Image m_imgGirl;
        [SerializeField] private RawImage m_imgHead;            //头像
        [SerializeField] private Text m_txtLevel;
        [SerializeField] private Text m_txtName;
        [SerializeField] private Text m_txtAddress;
        [SerializeField] private Text m_txtTotalRound;
        [SerializeField] private Text m_txtWinRate;
        [SerializeField] private Image m_ImageHeadImage;        //头像框
        [SerializeField] private GameObject m_rawHomePage;      //首页

        /// <summary>
        /// Last info received from CreateImp or the OnUpdatePlayerInfo event; the click handlers
        /// read the target's guid and name from it.
        /// </summary>
        private ChatPlayerInfo allinfo;

        /// <summary>
        /// Seat index of the viewed player, -1 until BattleMainUI reports it; kick and report act
        /// only when it is above zero, and tip-off checks compare against it.
        /// </summary>
        private int m_nPlayerPos = -1;

        private bool bHouseOwner = false;

        #endregion

        /// <summary>
        /// Seat and owner flag must be stored before Init, which reads both to pick buttons; if
        /// BattleMainUI isn't open the seat stays -1 and the owner flag stays false.
        /// </summary>
        protected override void CreateImp(object val)
        {
            allinfo = val as ChatPlayerInfo;
            int pos = -1;
            //判断当前玩家是否为房主
            Window mainUIWin = UIMgr.singleton.Find("BattleMainUI");

            if (mainUIWin != null)
            {
                BattleMainUI ui = mainUIWin.view as BattleMainUI;

                if (ui != null)
                {
                    pos = ui.GetPlayerPos(allinfo.info.guid);
                    bHouseOwner = ui.GetIsOwner(Player.Me.guid);
                    setHouseOwner(bHouseOwner,pos);
                }
            }

            Init(allinfo);
            SetHomePage(allinfo.custom_info.m_nHomePageId);
        }

        private void setHouseOwner(bool houseowner,int nPos)
        {
            this.bHouseOwner = houseowner;
            this.m_nPlayerPos = nPos;
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            switch (sevent)
            {
                case "OnUpdatePlayerInfo":
                    allinfo = obj as ChatPlayerInfo;
                    Init(allinfo);
                    break;

                // The payload is a list of reported seat positions; this event only disables the
                // report button and never enables it again.
                case "OnUpdateTipOffState":
                    List<int> ids = obj as List<int>;
                    if (ids.Contains(m_nPlayerPos))
                    {
                        m_btnTipoff.interactable = false;
                    }

                    break;
            }
        }

        private void Init(ChatPlayerInfo info)
        {

            if (info == null)
                return;

            m_txtName.text = StringHelper.ComputNameAndCook(allinfo.info.name);

            SetFrame(info.info.frame_id);
            // winCount adds up wins and loseCount adds up losses over every battle_result entry;
            // their sum is the round count.
            int winCount = 0, loseCount = 0;
            foreach (var dic in info.battle_result)
            {
                winCount += dic.Value.win;
                loseCount += dic.Value.fail;
            }

            m_txtTotalRound.text = (winCount + loseCount) + string.Empty;

            // With no rounds the rate shows 0% instead of dividing by zero.
            if (winCount + loseCount == 0)
            {
                m_txtWinRate.text = "0%";
            }
            else
            {
                // Percentage of rounds won; a fractional value keeps one decimal and a whole value
                // keeps none, so 2 wins and 1 loss show "66.7%" and 3 wins and 1 loss show "75%".
                float nWinRate = (winCount * 1f / ((winCount + loseCount) * 1f) * 100f);

                if (nWinRate - (int)nWinRate > 0f)
                {
                    m_txtWinRate.text = nWinRate.ToString("f1") + "%";
                }
                else
                {
                    m_txtWinRate.text = ((int)nWinRate).ToString() + "%";
                }
            }

            //若该玩家已被举报则不可举报
            Window mainUIWin = UIMgr.singleton.Find("BattleMainUI");

            if (mainUIWin != null)
            {
                BattleMainUI ui = mainUIWin.view as BattleMainUI;

                if (ui != null)
                {
                    // Report state is read again from the local player's TipoffVictimList on each
                    // refresh, so the button turns interactable again when the seat isn't listed.
                    if (ui.mMyInfo.data.TipoffVictimList != null && ui.mMyInfo.data.TipoffVictimList.Contains(m_nPlayerPos))
                    {
                        m_btnTipoff.interactable = false;
                    }
                    else
                    {
                        m_btnTipoff.interactable = true;
                    }
                }
            }

            // Reporting is offered only once the battle has started.
            if (SceneMgr.singleton.curScene.battleStart)
            {
                m_btnTipoff.gameObject.SetActive(true);
            }
            else
            {
                m_btnTipoff.gameObject.SetActive(false);
            }

            //如果是房主,显示踢出按钮添加好友按钮
            if (bHouseOwner)
            {
                //判断战斗还没有开始
                m_btnKickPlayer.interactable = !SceneMgr.singleton.curScene.battleStart;
                // Owner layout: the kick button's active state isn't touched here, only its
                // interactable flag, and the add-friend button used beside it is shown.
                m_btnAddFriend.gameObject.SetActive(true);
                m_btnAddFriendNoKick.gameObject.SetActive(false);
                //判断是否已经为好友
                if (Player.Me.friendDic.ContainsKey(info.info.guid))
                {
                    // Already a friend disables the button; a pending request in friend_Apply
                    // leaves its current interactable state; otherwise it is enabled.
                    m_btnAddFriend.interactable = false;
                }
                else if (!Player.Me.friend_Apply.ContainsKey(info.info.guid))
                {
                    m_btnAddFriend.interactable = true;
                }
            }
            else
            {
                // Non-owner layout hides kick and the owner's add-friend button and shows the
                // variant without kick.
                m_btnAddFriendNoKick.gameObject.SetActive(true);
                m_btnKickPlayer.gameObject.SetActive(false);
                m_btnAddFriend.gameObject.SetActive(false);
                //判断是否已经为好友
                if (Player.Me.friendDic.ContainsKey(info.info.guid))
                {
                    m_btnAddFriendNoKick.interactable = false;
                }
                else if (!Player.Me.friend_Apply.ContainsKey(info.info.guid))
                {
                    m_btnAddFriendNoKick.interactable = true;
                }
            }

            //头像
            Resource360StoreHelper.GetIconTexure(this.resources, m_imgHead, info.info.icon_id, info.info.customIcon);

            // m_nSex of 1 shows the boy icon; any other value shows the girl icon.
            if (info.custom_info.m_nSex == 1)
            {
                m_imgBoy.gameObject.SetActive(true);
                m_imgGirl.gameObject.SetActive(false);
            }
            else
            {
                m_imgBoy.gameObject.SetActive(false);
                m_imgGirl.gameObject.SetActive(true);
            }

            // The level text is filled from m_nAge.
            m_txtLevel.text = info.custom_info.m_nAge.ToString();

            int nprovice;
            // m_sAddress holds a province number as text; if parsing fails nprovice is 0 and that
            // is what gets looked up.
            int.TryParse(info.info.m_sAddress, out nprovice);

            m_txtAddress.text = TableMgr.singleton._Address_Table.getProvinceName(nprovice);
        }

        public void SetFrame(int id)
        {
            // Frame id is looked up in the avatar table; an unknown id leaves the current frame
            // image unchanged.
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);

            if (item != null)
            {
                this.resources.LoadImage(this.m_ImageHeadImage, item.path, string.Empty);
            }
        }

        #region 举报、添加好友、踢出玩家

        /// <summary>
        /// 添加好友方法
        /// </summary>
        public void onChakanwanjiaUIAddFriendClick()
        {
            // Sends a friend request from the local player to the viewed one, shows a toast with
            // their name through client string 50081, then closes.
            Player.Me.SendToWorldFriend("ApplyFriend", Player.Me.guid, allinfo.info.guid);

            TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(50081, allinfo.info.name));

            Close();
        }

        /// <summary>
        /// 踢出玩家
        /// </summary>
        public void onChakanwanjiaUIKickPlayerClick()
        {
            // Kicking is refused once the battle has started, and in that case the window stays
            // open.
            if (SceneMgr.singleton.curScene.battleStart)
                return;

            PlayerObj playerObj = SceneMgr.singleton.curScene.player;

            // RemovePlayer is sent only for a seat above zero and when the local PlayerObj exists;
            // the window closes either way.
            if (playerObj && m_nPlayerPos > 0)
            {
                playerObj.SendR("RemovePlayer", m_nPlayerPos);
            }

            Close();
        }

        /// <summary>
        /// 违规举报
        /// </summary>
        public void onChakanwanjiaUITipoffPlayerClick()
        {
            // Opens the report window with the viewed player's info and hands it the seat when one
            // is known; this popup stays open.
            TipoffUI ui = UIMgr.singleton.Open("reportUI", allinfo.info) as TipoffUI;

            if (ui && m_nPlayerPos > 0)
            {
                ui.setPlayerIndex(m_nPlayerPos);
            }
        }
        #endregion

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="id"></param>
        public void SetHomePage(int id)
        {
            // Home page ids also use the avatar table; an empty path hides the container, and an
            // unknown id changes nothing.
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);

            if (item != null)
            {
                if (string.IsNullOrEmpty(item.path))
                {
                    m_rawHomePage.gameObject.SetActive(false);
                }
                else
                {
                    m_rawHomePage.gameObject.SetActive(true);
                    if (m_rawHomePage.transform)
                    {
                        // DestroyTrans is called on the container before the prefab at item.path
                        // is instantiated beneath it.
                        this.DestroyTrans(m_rawHomePage.transform, false, 0);
                    }

                    this.resources.AddGameInstanceAsSubObject(item.path, m_rawHomePage.transform);
                }
            }
        }
    }
}
