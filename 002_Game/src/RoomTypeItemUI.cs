/*
 * Entry button for the room type named by the serialized typeid. Start looks up the type and shows
 * a level-lock marker when the player is below its required level. A click runs a chain of gates
 * (media permission, missing type, level, new-player guide) and then either joins the only room of
 * that type at once or opens SelectRoomUI with typeid so the player can pick among several rooms.
 * The guide hook onxinshouyindaoUIClose only clears the first-join flag.
 */
using System.Collections.Generic;
using Game.Messages;
using Game.Platform;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class RoomTypeItemUI : Game.UI.UIItemWidget
	{
		private void Start()
		{
			// If no type matches typeid, roomType stays null and later clicks stop with an error
			// log.
			this.roomType = Player.Me.GetRoomType(this.typeid);
			if (this.roomType == null)
			{
				return;
			}
			this.objLevel.SetActive(Player.Me.data.baseInfo.level < this.roomType.level);
			this.levelTip.text = Singleton<ClientString>.singleton.GetClientString(31025, this.roomType.level);
		}

		public void onxinshouyindaoUIClose()
		{
			Player.Me.data.isFirstJoinGame = false;
		}
		
		[SerializeField]
		private int typeid;
		[SerializeField]
		private GameObject objLevel;
		[SerializeField]
		private Text levelTip;
		private ServerListSysDataKey roomType;
		
		public void OnClickOpenSelectRoom(int roomID)
		{
            // Permission is checked before anything else; without it the MainUI permission prompt
            // opens and the click ends there.
            if (PermissionTool.CheckVido(true))
            {
                if (Player.Me.AutoChangeModel())
                {
                    Player.Me.ChangeModel(PermissionTool.CheckCamera() ? 1 : 2);
                }
            }
            else
            {
                UI.Window window = Singleton<UI.UIMgr>.singleton.Find("MainUI");
                if (window != null && window.view != null)
                {
                    UI.MainUI mainUI = window.view as UI.MainUI;
                    if (mainUI == null) return;
                    mainUI.OpenPermission();
                }
                return;
            }
			if (this.roomType == null)
			{
				MyLog.LogError.Invoke("OnClickOpenSelectRoom roomType==null,typeid={0}", this.typeid);
				return;
			}
			if (Player.Me.data.baseInfo.level < this.roomType.level)
			{
				Singleton<UI.TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(50080, this.roomType.level));
				return;
			}
			// roomID is used only here, cast to ERoomType for the guide; a true result means the
			// guide took over the click.
			if (global::CSingleton<UI.GuideModel>.Instance.IsExit("OpenXinshou") && global::CSingleton<UI.xinshouyindaoModel>.Instance.Open((UI.ERoomType)roomID, false))
			{
				return;
			}
			List<ServerListSysData> roomList = Player.Me.GetRoomList(this.roomType.id);
			if (roomList == null || roomList.Count == 0)
			{
				MyLog.LogError.Invoke(" Player.Me.GetRoomList count==0,id={0}", this.roomType.id);
				return;
			}
			// With exactly one room the player joins it directly, with the same punishment check
			// and loading screen as RoomItemUI.OnClickJoinRoom; with two or more the selection
			// list opens instead.
			if (roomList.Count == 1)
			{
				ServerListSysData tempRoom = roomList[0];
				if (tempRoom == null)
				{
					MyLog.LogError.Invoke("OnClickOpenSelectRoom tempRoom==0");
					return;
				}
				if (Player.Me.isInPunish())
				{
					Singleton<UI.UIMgr>.singleton.Open("TipoffTipsUI", null);
					return;
				}
				IAsyncCall asyncCall = Player.Me.SendR("QuickJoinRoom", tempRoom.id);
				asyncCall.OnResult += delegate(object ret)
				{
					MyLog.Log.Invoke("QuickJoinRoom OnClickOpenSelectRoom id={0}", tempRoom.id);
					Singleton<UI.UIMgr>.singleton.Open("QuicklyLoading", new UI.QuicklyLoadingData
					{
						roomid = tempRoom.id,
						showBtn = true,
						hasPersonCount = 1
					});
				};
				return;
			}
			Singleton<UI.UIMgr>.singleton.Open("SelectRoomUI", this.typeid);
		}
	}
}
