/*
 * Fills one battle-record row with the finish time, the day count, a win or lose badge, the
 * player's head icon and a text listing the roles in the room. Clicking the row opens the playback
 * view with the record. Init must run after battleRecord is set, and it stops early when the
 * record or its room is missing.
 */
using UnityEngine;

namespace Game.UI
{
    using System;
    using Game.Data;
    using UnityEngine.UI;
    using Bellavan;
    
    public class BattleLog : View {
        public Game.Data.BattleRecords battleRecord;
        public Text battletime;

        public Text endMessage;
        public GameObject win;
        public GameObject lose;
        public RawImage headIcon;
        public Text AllRolerText;

        protected override void CreateImp(object val)
        {

        }

        public void Init()
        {
            if (battleRecord == null)
            {
                MyLog.LogError("战斗概况为空！");
                return;
            }
            ServerListSysData room_info = Player.Me.GetRoomById( battleRecord.room_id );

            if ( room_info == null )
                return;

            battletime.text = battleRecord.date_time.ToString("yyyy-MM-dd HH:mm:ss");
            endMessage.text = string.Format("比赛第{0}天，结束",battleRecord.data_list.Count );

            // The outcome compares win_group with the group of the player-table entry for the
            // player seated at my_number.
            bool isWin = battleRecord.win_group == TableMgr.s_singleton._Player_Table[battleRecord.player_dic[battleRecord.my_number].ply_id].group;
            win.SetActive(isWin);
            lose.SetActive(!isWin);

            resources.LoadImage(headIcon, TableMgr.s_singleton._Player_Table[battleRecord.player_dic[battleRecord.my_number].ply_id].head);
            transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                Singleton<UIMgr>.singleton.Open("BattlePlayBack",battleRecord);

            }
            );

            int[] roleList = room_info.players;
            string roleStr = string.Empty;
            int count = 0;
            // room_info.players is read as a count per role, with entry i naming table row i + 1.
            // For players {2, 0, 1} the text becomes "2 <row 1 name> 1 <row 3 name> ".
            for (int i = 0; i < roleList.Length; i++)
            {
                if (roleList[i] <= 0)
                    continue;
                string roleName = TableMgr.s_singleton._String[TableMgr.s_singleton._Player_Table[i + 1].simple_name].m_value;
                roleStr += roleList[i] + " " + roleName + " ";
                count++;
            }
            AllRolerText.text = roleStr;
        }
    }
}
