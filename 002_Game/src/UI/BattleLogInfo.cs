/*
 * Shows the detail of one battle record passed to CreateImp: a label for each camp and one player
 * item per seat, split into a winning and a losing panel. Each item is copied from the playerItem
 * template and filled from the tables with the seat number, dead marker, role name and icon, and
 * head image. Closing the window raises OnCloseBtnClick, and OnBattlePlayBack opens playback for
 * the same record.
 */
using UnityEngine;


namespace Game.UI
{
    using Game.Data;
    using UnityEngine.UI;
    using Bellavan;
    using System.Collections.Generic;

    public class BattleLogInfo : View
    {
        public BattleLogInfo()
        {

        }

        public delegate void OnBtnClick();
        public event OnBtnClick OnCloseBtnClick;
        public Game.Data.BattleRecords battleRecord;
        public Transform winPlayersPanel;
        public Transform losePlayersPanel;
        public GameObject playerItem;
        public Text WinGroupTxt;
        public Text LoseGroupTxt;

        protected override void CreateImp(object val)
        {
            battleRecord = val as Game.Data.BattleRecords;
            RefreshView();
        }

        void Start()
        {

        }

        public void RefreshView()
        {
            // Old items are cleared before the null check, so a null record leaves both panels
            // empty.
            ClearParent(winPlayersPanel);
            ClearParent(losePlayersPanel);
            if (battleRecord == null)
            {
                MyLog.LogError("战斗概况为空！");
                return;
            }
            // The lose label is chosen by testing for Wolf, not by negating the first test. A
            // win_group that matches neither GoodMan nor Wolf gives both labels the second string.
            WinGroupTxt.text = battleRecord.win_group==(int)PlayerGroup.GoodMan ? "好人阵营" : "狼人阵营";
            LoseGroupTxt.text = battleRecord.win_group == (int)PlayerGroup.Wolf ? "好人阵营" : "狼人阵营";
            foreach (KeyValuePair<int, BattleRecordPlayer> kv in battleRecord.player_dic)
            {
                GameObject playerItem_temp=null;
                // A seat goes to the winning panel when its role's group in the player table
                // equals win_group. kv.Key is the seat number shown on the item.
                if (TableMgr.s_singleton._Player_Table[kv.Value.ply_id].group == battleRecord.win_group)
                {
                    playerItem_temp = resources.CreatItemAtParent(playerItem, winPlayersPanel);
                }
                else
                {
                    playerItem_temp = resources.CreatItemAtParent(playerItem, losePlayersPanel);
                }
                playerItem_temp.SetActive(true);
                PlayerIcon icon = playerItem_temp.GetComponent<PlayerIcon>();
                if (icon!=null)
                {
                    icon.SetPlayerIcon(kv.Value);
                }

                playerItem_temp.transform.FindChild("zuoweihao").GetComponent<Text>().text = kv.Key.ToString();
                playerItem_temp.transform.FindChild("daopai").gameObject.SetActive(kv.Value.dead);
                RawImage headImg = playerItem_temp.transform.FindChild("Image/RawImage").GetComponent<RawImage>();
                RawImage zhiye = playerItem_temp.transform.FindChild("zhiyeIcon").GetComponent<RawImage>();
                Text zhiyeName = playerItem_temp.transform.FindChild("zhiyeIcon/Text").GetComponent<Text>();
                zhiyeName.text = Singleton<ClientString>.singleton.GetClientString(TableMgr.s_singleton._Player_Table[kv.Value.ply_id].simple_name);
                resources.LoadImage(zhiye, TableMgr.s_singleton._Player_Table[kv.Value.ply_id].icon);
                resources.LoadImage(headImg, TableMgr.s_singleton._headIcon[kv.Value.icon_id].path);
            }
        }


        private void ClearParent(Transform parent)
        {
            List<Transform> temp = new List<Transform>();
            // Children are gathered into a list before being destroyed, so the hierarchy is not
            // changed while it is being enumerated. Unity removes them at the end of the frame.
            foreach (Transform item in parent.transform)
            {
                temp.Add(item);
            }
            for (int i = 0; i < temp.Count; i++)
            {
                Destroy(temp[i].gameObject);
            }
        }

        public void OnCloseClick()
        {
            Singleton<UIMgr>.singleton.Close(window);
            // The window is closed before subscribers are notified.
            if (OnCloseBtnClick != null)
            {
                OnCloseBtnClick();
            }
        }


        /// <summary>
        /// 打开战局回放界面
        /// </summary>
        public void OnBattlePlayBack()
        {
            Singleton<UIMgr>.singleton.Open("BattlePlayBack", battleRecord);
        }
    }
}
