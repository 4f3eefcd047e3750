/*
 * Waiting screen for a quick match. CreateImp takes a QuicklyLoadingData, looks up its room and
 * adds up the counts for every role into a total. It then fills a description with that total and
 * each role present with its count. The data decides whether the exit button shows; OnExitClick
 * tells the server the player is leaving and closes the view. ReJoinBattle sends a quick join
 * again for the stored room id. A "QuicklyCountUI" event carries a new count, which is parsed and
 * passed to ShowUI. Destroying the view also closes the matching message.
 */
using System.Text;
using Game.Platform;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Creation argument: whether to show the exit button, which room to describe, and how many
    /// players are already there.
    /// </summary>
    public class QuicklyLoadingData
    {
        public bool showBtn { get; set; }
        public int roomid { get; set; }
        public int hasPersonCount { get; set; }
    }
    public class QuicklyLoadingUI : View
    {
        public GameObject ExitBtn;
        [SerializeField]
        private Text txtDesc;
        private ServerListSysData roomTable;
        /// <summary>
        /// Starts at zero and is only added to, in CreateImp.
        /// </summary>
        private int allPersonCount = 0;
        private QuicklyLoadingData uiData;
        protected override void CreateImp(object val)
        {
            uiData = val as QuicklyLoadingData;
            // A null or wrong-typed argument is logged and stops here, before the room lookup.
            // uiData stays null, and ReJoinBattle checks for that.
            if (uiData == null)
            {
                MyLog.LogError("QuicklyLoadingUI CreateImp parse==null");
                return;
            }
            roomTable = Player.Me.GetRoomById(uiData.roomid);
            
            ExitBtn.SetActive(uiData.showBtn);
            if (roomTable != null)
            {
                foreach (var item in roomTable.players)
                {
                    allPersonCount += item;
                }
            }
            ShowUI(uiData.hasPersonCount);

            ShowDes();
        }
        private void ShowUI(int hasCount)
        {
        }

        public void ReJoinBattle()
        {
            MyLog.LogError("QuicklyLoadingUI ReJoinBattle");
            if (uiData == null)
            {
                MyLog.LogError("ReJoinBattle uiData == null");
                Close();
                return;
            }
            MyLog.Log("QuickJoinRoom ReJoinBattle id={0}", uiData.roomid);
            Player.Me.SendR("QuickJoinRoom", uiData.roomid);
        }
        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);

            switch (sevent)
            {
                case "QuicklyCountUI":
                    if (obj != null)
                    {
                        int hasCount = 0;
                        // If the value does not parse, hasCount stays 0.
                        int.TryParse(obj.ToString(), out hasCount);
                        ShowUI(hasCount);
                    }
                    break;
            }
        }
        private void ShowDes()
        {
            if (roomTable != null)
            {
                // The header is client string 30027 formatted with the total. Then each role with
                // a non-zero count adds its localized name, its count and a comma.
                StringBuilder builder = new StringBuilder(Singleton<ClientString>.singleton.GetClientString(30027, roomTable == null ? 0 : allPersonCount));
                for (int i = 0; i < roomTable.players.Length; i++)
                {
                    int count = roomTable.players[i];

                    if (count == 0)
                        continue;

                    Player_TableItem temp = TableMgr.singleton._Player_Table.GetItemByID(i + 1);
                    if (temp != null)
                    {
                        builder.Append(Singleton<ClientString>.singleton.GetClientString(temp.nameid));
                        builder.Append(count);
                        builder.Append(",");
                    }
                }
                var des = builder.ToString();
                // Removes the comma after the last role. For counts {3,0,1} the total is 4, and
                // after the header come name1 3, name3 1 with no trailing comma.
                if (des.EndsWith(","))
                {
                    des = des.TrimEnd(',');
                }
                txtDesc.text = des;
            }
        }
        void FixedUpdate()
        {
        }

        public void OnExitClick()
        {
            Exit();
        }
        /// <summary>
        /// Tells the server first, then closes the view.
        /// </summary>
        private void Exit()
        {
            Player.Me.SendR("ExitQuicklyBattle");
            Close();
        }

        private bool isRoomHost()
        {
            // Asks an open MatchingUI whether this player owns the room; if there is no such view,
            // or it is of another type, the answer is true.
            var ui = Singleton<UIMgr>.singleton.Find("MatchingUI");
            if (ui != null)
            {
                var mui = ui.view as MatchingUI;
                if (mui != null)
                {
                    return mui.PlayerIsOwner();
                }
            }
            return true;
        }

        protected override void DestroyImp()
        {
            base.DestroyImp();
            MatchingUI.CloseMsg();
        }


    }
}
