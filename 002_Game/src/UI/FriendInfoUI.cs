/*
 * Popup that shows another player's profile from the ChatPlayerInfo passed in at creation.
 * RefreshView fills the name, level, ID, remaining exp, icon, one win/loss row for each player
 * table row, the totals and win rate, and the add or remove friend buttons. The button handlers
 * send friend requests to the world friend service and then close the popup.
 */
using UnityEngine;
using Game.Data;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class FriendInfoUI : View
    {
        public Text playerNameTxt;
        public Text playerLevelTxt;
        public Text playerIdTxt;
        public Text playerExpTxt;
        public RawImage playerIcon;
        public Text winCountTxt;
        public Text loseCountTxt;
        public Text shenglvTxt;
        public Transform zheyezhanjiPanel;
        public GameObject zhiyetubiaoItem;
        public GameObject delFriendBtn;
        public GameObject addFriendBtn;
        public Text meilizhiTxt;

        ChatPlayerInfo info;
        protected override void CreateImp(object val)
        {
            // If val is not a ChatPlayerInfo, info becomes null and RefreshView leaves the view
            // unchanged.
            info = val as ChatPlayerInfo;
            RefreshView();
        }

        public void RefreshView()
        {
            if (info == null || info.info == null)
                return;
            playerNameTxt.text = StringHelper.ComputNameAndCook(info.info.name);
            playerLevelTxt.text = info.info.level + "";
            playerIdTxt.text = info.info.user_id + "";
            Rolelevel_TableItem rItem = TableMgr.singleton._Rolelevel_Table.GetItemByID(info.info.level);
            if (rItem != null)
            {
                // The victory column of the level row minus the current exp; for example, 500 and
                // 320 give "X180".
                playerExpTxt.text = "X" + (rItem.victory - info.info.exp);
            }
            Resource360StoreHelper.GetIconTexure(resources, playerIcon, info.info.icon_id, info.info.customIcon);

            meilizhiTxt.text = "0";

            _Table<Player_TableItem> playerTable = TableMgr.s_singleton._Player_Table;
            // Old rows are cleared first, so calling RefreshView again does not duplicate them.
            ClearParent(zheyezhanjiPanel);
            foreach (Player_TableItem item in playerTable.getEnumeratorT())
            {
                GameObject g = resources.CreatItemAtParent(zhiyetubiaoItem, zheyezhanjiPanel);
                g.SetActive(true);
                resources.LoadImage(g.GetComponent<RawImage>(), item.icon, string.Empty);
                g.transform.FindChild("name").GetComponent<Text>().text = TableMgr.s_singleton._String[item.nameid].m_value;
                // An ID with no battle_result entry shows 0 wins and 0 losses.
                g.transform.FindChild("win").GetComponent<Text>().text = (info.battle_result.ContainsKey(item.id)?info.battle_result[item.id].win:0)+"";
                g.transform.FindChild("lose").GetComponent<Text>().text = (info.battle_result.ContainsKey(item.id) ? info.battle_result[item.id].fail : 0) + "";
            }

            int zong_win = 0;
            int zong_fail = 0;
            // Totals add up every battle_result entry, including IDs that have no row in the
            // player table.
            foreach (System.Collections.Generic.KeyValuePair<int, Game.Battles.Datas.BattleResult> pare in info.battle_result)
            {
                zong_win += pare.Value.win;
                zong_fail += pare.Value.fail;
            }
            winCountTxt.text = zong_win + "";
            loseCountTxt.text = zong_fail + "";
            if (zong_fail + zong_win != 0)
            {
                // For example, 2 wins and 1 loss give 66.66…, which has a fraction and shows
                // "66.7%"; 3 wins and 1 loss give 75, which shows "75%".
                float winRate = (zong_win * 1f / ((zong_fail + zong_win) * 1f)) * 100f;

                if ((winRate - (int)winRate) > 0)
                {
                    shenglvTxt.text = winRate.ToString("f1") + "%";
                }
                else
                {
                    shenglvTxt.text = ((int)winRate).ToString() + "%";
                }
            }
            else
            {
                shenglvTxt.text = "0%";
            }

            if (Player.Me.friendDic.ContainsKey(info.info.guid))
            {
                delFriendBtn.SetActive(true);
                addFriendBtn.SetActive(false);
            }
            else
            {
                delFriendBtn.SetActive(false);
                // For a non-friend, the add button is shown only when no apply entry exists for
                // that player; otherwise it keeps its current state.
                if (!Player.Me.friend_Apply.ContainsKey(info.info.guid))
                {
                    addFriendBtn.SetActive(true);
                }
            }
        }

        private void ClearParent(Transform parent)
        {
            // Children are copied to a list before destroying, so the transform is not enumerated
            // while objects are removed. Destroy finishes at the end of the frame.
            List<Transform> list = new List<Transform>();
            foreach (Transform child in parent.transform)
            {
                list.Add(child);
            }
            for (int i = 0; i < list.Count; i++)
            {
                GameObject.Destroy(list[i].gameObject);
            }
        }

        public void OnDelClick()
        {
            // Sends the player's own guid followed by the target's guid, then closes without
            // waiting for a reply.
            Player.Me.SendToWorldFriend("RemoveFriend", Player.Me.guid, info.info.guid);
            Close();
        }

        public void OnAddClick()
        {
            Player.Me.SendToWorldFriend("ApplyFriend", Player.Me.guid, info.info.guid);
            Close();
        }

        public void OnCloseClick()
        {
            Close();
        }
    }
}
