/*
 * Shows one room entry of a room list and lets the player join it. RefreshUI stores the room
 * record, fills the texts and background, and adds a flag child for each enabled feature.
 * OnClickJoinRoom then uses that stored record to send a QuickJoinRoom request, and the reply
 * opens the QuicklyLoading screen for that room id. RefreshUI must run before a click, or the join
 * is refused with an error log.
 */
using Game.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class RoomItemUI : Game.UI.UIItemWidget
    {
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtDes;
        [SerializeField]
        private RawImage img;
        [SerializeField]
        private Transform rootTrans;
        /// <summary>
        /// Set only by RefreshUI; both the join request and its result handler read the room id
        /// from it.
        /// </summary>
        private ServerListSysData roomData;
        
        public void RefreshUI(ServerListSysData room)
        {
            this.roomData = room;
            this.txtName.text = room.name;
            this.txtDes.text = room.des;
            this.resources.LoadImage(this.img, room.bgimg, string.Empty);
            // Each flag check is independent, so a room with all three values equal to 1 gets
            // three flag children, added in the order role, talk, police.
            if (room.show_role == 1)
            {
                this.LoadItemObj(room.show_role_res);
            }
            
            if (room.can_talk == 1)
            {
                this.LoadItemObj(room.can_talk_res);
            }
            
            if (room.police == 1)
            {
                this.LoadItemObj(room.police_res);
            }
            
            return;
        }
        
        private void LoadItemObj(string str)
        {
            GameObject flagObj = this.resources.AddGameInstanceAsSubObject("UI/Main/RoomFlg", this.rootTrans);
            RoomFlg roomFlg = flagObj.GetComponent<RoomFlg>();
            // Unity's object bool conversion, false when the instantiated prefab has no RoomFlg
            // component.
            if (roomFlg)
	        {
                roomFlg.LoadImg(str);
            }
            return;
        }
        
        public void OnClickJoinRoom()
        {
            if (this.roomData == null)
            {
                MyLog.LogError.Invoke("OnClickJoinRoom roomData==null");
                return;
            }
            
            // Players under punishment see the TipoffTipsUI screen instead, and no request is
            // sent.
            if (Player.Me.isInPunish())
            {
                Singleton<Game.UI.UIMgr>.singleton.Open("TipoffTipsUI", null);
                return;
            }
            
            IAsyncCall asyncCall = Player.Me.SendR("QuickJoinRoom", this.roomData.id);
            asyncCall.OnResult += this.OnQuickJoinRoomResult;
        }
        
        /// <summary>
        /// The ret value is ignored; any reply opens the loading screen.
        /// </summary>
        private void OnQuickJoinRoomResult(object ret)
        {
            MyLog.Log.Invoke("QuickJoinRoom OnClickJoinRoom id={0}", this.roomData.id);
            Singleton<Game.UI.UIMgr>.singleton.Open("QuicklyLoading", new Game.UI.QuicklyLoadingData
                {
                    roomid = this.roomData.id, 
                    showBtn = true, 
                    hasPersonCount = 1
                });
        }
    }
}
