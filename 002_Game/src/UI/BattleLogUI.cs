/*
 * Lists the player's battle records as rows under parent, each a copy of the battleLogItem
 * template that is given its record and set up through BattleLog.Init. On Start it requests
 * "GetBattleRecords" from the server and builds the rows in the result callback in reverse queue
 * order. It hides the no_data marker when any record arrives. RefreshView2 builds the same kind of
 * list from records constructed in code instead.
 */
using UnityEngine;
using System.Collections;

namespace Game.UI
{
    using System;
    using Game.Data;
    using UnityEngine.UI;
    using System.Collections.Generic;

    public class BattleLogUI : View
    {
        public Transform parent;
        public GameObject battleLogItem;
        public GameObject no_data; 
        protected override void CreateImp(object val)
        {

        }

        void Start()
        {
            RefreshView();
        }

        BattleData SpwanBattleData(int kill_number,int save_number,int drug_number,int guard_number,int check_number,bool is_good,int police_number,List<int> apply_numbers,List<int> dead_numbers,int change_police_number,int out_number,int kill_self_number)
        {
            BattleData data = new  BattleData();
            return data;
        }

        Queue< BattleRecords> SpawnData()
        {
            // Both records built here share one player dictionary and one data list and differ
            // only in room, winning group and own seat. The dictionary maps seat numbers 1 to 7 to
            // player entries.
            Queue<BattleRecords> _battles = new Queue<BattleRecords>();
            //加一些假数据
            Dictionary<int, BattleRecordPlayer> PlayerDic = new Dictionary<int, BattleRecordPlayer>();
            List<BattleData> battledata = new List<BattleData>();

            BattleRecordPlayer temp = new BattleRecordPlayer();
            temp.dead = false;
            temp.icon_id = 2;
            temp.name = "一号选手";
            temp.ply_id = 2;
            PlayerDic.Add(1, temp);
            temp = new BattleRecordPlayer();
            temp.dead = false;
            temp.icon_id = 5;
            temp.name = "二号选手";
            temp.ply_id = 1;
            PlayerDic.Add(2, temp);
            temp = new BattleRecordPlayer();
            temp.dead = true;
            temp.icon_id = 7;
            temp.name = "三号选手";
            temp.ply_id = 3;
            PlayerDic.Add(3, temp);
            temp = new BattleRecordPlayer();
            temp.dead = true;
            temp.icon_id = 8;
            temp.name = "四号选手";
            temp.ply_id = 4;
            PlayerDic.Add(4, temp);
            temp = new BattleRecordPlayer();
            temp.dead = false;
            temp.icon_id = 11;
            temp.name = "五号选手";
            temp.ply_id = 5;
            PlayerDic.Add(5, temp);
            temp = new BattleRecordPlayer();
            temp.dead = true;
            temp.icon_id = 15;
            temp.name = "六号选手";
            temp.ply_id = 6;
            PlayerDic.Add(6, temp);
            temp = new BattleRecordPlayer();
            temp.dead = true;
            temp.icon_id = 16;
            temp.name = "一号选手";
            temp.ply_id = 2;
            PlayerDic.Add(7, temp);

            battledata.Add(SpwanBattleData(1, 1, -1, 4, 2, true, 5, new List<int>() { 2, 5, 6 }, new List<int>() { }, -1, 3, -1));
            battledata.Add(SpwanBattleData(4, -1, 7, 2, 5, false, -1, new List<int>() {  }, new List<int>() { 4, 7 }, 1, 6, 7));
            battledata.Add(SpwanBattleData(4, -1, 7, 2, 5, false, -1, new List<int>() { }, new List<int>() { 4, 7 }, 1, 6, 7));

            BattleRecords battle = new BattleRecords();
            battle.data_list = battledata;
            battle.player_dic = PlayerDic;
            battle.room_id = 2;
            battle.date_time = DateTime.Now;
            battle.win_group = 2;
            battle.my_number = 5;
            _battles.Enqueue(battle);
            BattleRecords battle2 = new BattleRecords();
            battle2.data_list = battledata;
            battle2.player_dic = PlayerDic;
            battle2.room_id = 3;
            battle2.date_time = DateTime.Now;
            battle2.win_group = 1;
            battle2.my_number = 6;
            _battles.Enqueue(battle2);

            return _battles;
        }

        public void RefreshView2()
        {
            ClearParent(parent);
            Queue< BattleRecords> bRecords = SpawnData();
            if (bRecords == null)
            {
                MyLog.Log("战绩为空！");
                return;
            }
            // Records are dequeued front first, so rows appear in queue order, unlike RefreshView,
            // which reverses it.
            while (bRecords.Count > 0)
            {
                GameObject item = resources.CreatItemAtParent(battleLogItem, parent);
                item.SetActive(true);
                BattleLog bItem = item.GetComponent<BattleLog>();
                bItem.battleRecord = bRecords.Dequeue();
                bItem.Init();
            }
        }

        public void RefreshView()
        {
            var req = Player.Me.SendR("GetBattleRecords");
            // Rows are rebuilt only when the reply arrives, and old rows are cleared first. A
            // reply that is not a Queue<BattleRecords> leaves the list empty and no_data as it
            // was.
            req.OnResult = (obj) =>
            {
                ClearParent(parent);
                Queue< BattleRecords> bRecords = obj as Queue<BattleRecords>;
                if (bRecords == null)
                {
                    MyLog.Log("战绩为空！");
                    return;
                }
                BattleRecords[] battles = bRecords.ToArray();
                if (battles.Length>0)
                {
                    // no_data is only hidden here, never shown, so an empty reply keeps whatever
                    // state it already had.
                    no_data.SetActive(false);
                }
                // ToArray keeps queue order, front first, so walking it backwards creates rows for
                // a queue A, B, C in the order C, B, A.
                for (int i = battles.Length -1 ;i>=0; i--)
                {
                    GameObject item = resources.CreatItemAtParent(battleLogItem, parent);
                    item.SetActive(true);
                    BattleLog bItem = item.GetComponent<BattleLog>();
                    bItem.battleRecord = battles[i];
                    bItem.Init();
                }
            };
        }

        private void ClearParent(Transform parent)
        {
            // Children are copied out first and then destroyed. Unity's Destroy takes effect at
            // the end of the frame, so the old rows still exist while the new ones are being
            // created.
            List<Transform> temp = new List<Transform>();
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
            // Closes this view's window through the UI manager; unlike the detail view, no event
            // is raised.
            Singleton<UIMgr>.singleton.Close(window);
        }
    }
}
