/*
 * Room creation dialog with three size buttons and two room choices. CreateImp maps type ids 1 to
 * 3 to their ButtonItems, sets each RoomBtnItem from its room type's level, and selects type 1.
 * ClickTypeBtn highlights one button, and LoadItem fills the two RoomCreateItems from that type's
 * room list. OnConfirmClick sends CreateRoom with the checked room's id and closes.
 */
using UnityEngine;
using Game.Data;
using System.Collections.Generic;
using Game.Messages;

namespace Game.UI
{
    public class RoomSetUI : View
    {
        [SerializeField]
        private RoomBtnItem sixBtn;
        [SerializeField]
        private RoomBtnItem nineBtn;
        [SerializeField]
        private RoomBtnItem twelveBtn;

        [SerializeField]
        private RoomCreateItem roomItem1;
     
        [SerializeField]
        private RoomCreateItem roomItem2;

        [SerializeField]
        private ButtonItem sixBtnItem;
        [SerializeField]
        private ButtonItem nineBtnItem;
        [SerializeField]
        private ButtonItem twelveBtnItem;

        /// <summary>
        /// Type ids passed to GetRoomType, GetRoomList and ClickTypeBtn.
        /// </summary>
        const int SIX_ID = 1;
        const int NINE_ID = 2;
        const int TWELVE_ID = 3;

        private int curType;
        private Dictionary<int, ButtonItem> btnDic = new Dictionary<int, ButtonItem>();
        private List<ServerListSysData> list;

        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
            // Dictionary.Add throws on a repeated key, so CreateImp must run once per instance.
            this.btnDic.Add(SIX_ID, this.sixBtnItem);
            this.btnDic.Add(NINE_ID, this.nineBtnItem);
            this.btnDic.Add(TWELVE_ID, this.twelveBtnItem);
            SetEnable(this.sixBtn, SIX_ID);
            SetEnable(this.nineBtn, NINE_ID);
            SetEnable(this.twelveBtn, TWELVE_ID);
            this.ClickTypeBtn(SIX_ID);
        }

        /// <summary>
        /// The argument is not used; both items resync their marker from their own toggle.
        /// </summary>
        public void ChangeCheck(bool check)
        {
            this.roomItem1.RefreshCheck();
            this.roomItem2.RefreshCheck();
        }

        private void SetEnable(RoomBtnItem btn,int id)
        {
            ServerListSysDataKey roomType = Player.Me.GetRoomType(id);
            if (roomType == null)
            {                
                // A missing room type only logs, leaving that button as it was.
                MyLog.LogError("RoomSetUI SetEnable not fount roomtypeid={0}", id);
                return;
            }
            btn.SetShow(roomType.level);
        }

        public void ClickTypeBtn(int type)
        {
            foreach (KeyValuePair<int,ButtonItem> item in this.btnDic)
            {
                // Only the button whose key equals the clicked type is enabled.
                item.Value.SetEnable(item.Key == type);
            }
            this.curType = type;
            this.LoadItem();
        }

        private void LoadItem()
        {
            ServerListSysDataKey roomType = Player.Me.GetRoomType(this.curType);
            if (roomType == null)
            {                
                MyLog.LogError("RoomSetUI LoadItem not fount roomtypeid={0}", this.curType);
                return;
            }            
            this.list = Player.Me.GetRoomList(this.curType);
            // With no rooms, both entries are hidden. curType is still stored, so confirm does
            // nothing until a type with rooms is picked.
            if (this.list == null || list.Count ==0)
            {                
                this.roomItem1.gameObject.SetActive(false);
                this.roomItem2.gameObject.SetActive(false);
                MyLog.LogError("RoomSetUI not fount roomtypy room .type={0}", this.curType);
                return;
            }           
            // Only the first two rooms in the list are shown, and the first starts checked.
            if (list.Count == 1)
            {
                this.roomItem2.gameObject.SetActive(false);
                this.roomItem1.gameObject.SetActive(true);
                this.roomItem1.RefreshView(this.list[0]);
                this.roomItem1.Check = true;
            }
            else
            {
                this.roomItem1.gameObject.SetActive(true);
                roomItem1.RefreshView(this.list[0]);
                this.roomItem1.Check = true;

                this.roomItem2.gameObject.SetActive(true);
                this.roomItem2.RefreshView(this.list[1]);
                this.roomItem2.Check = false;
            }
        }

        public void OnConfirmClick()
        {
            if (this.list == null || this.list.Count == 0)
            {
                return;
            }
            int id = 0;
            // The second room is sent whenever the first is unchecked.
            if (this.roomItem1.Check)
            {
                id = this.roomItem1.Id;
            }
            else
            {
                id = this.roomItem2.Id;
            }
            Player.Me.SendR("CreateRoom", id);
            UIMgr.singleton.Close(window);
        }
    }
}
