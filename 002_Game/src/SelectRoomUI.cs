/*
 * Window that lists every room of one room type. CreateImp reads the type id, sets the title from
 * the type record and fetches its rooms, then Init adds one playingmethodItem row per room and
 * fills it through RoomItemUI.RefreshUI.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Game
{
	public class SelectRoomUI : Game.UI.View
	{
		[SerializeField]
		private Text txtname;
		[SerializeField]
		private Transform itemRoot;
		[SerializeField]
		private RawImage titleImg;
		private List<ServerListSysData> list;
		
		protected override void CreateImp(object val)
		{
			int roomTypeId;
			// The id is parsed from val.ToString(), so the int 5 and the string "5" both give 5;
			// anything else logs an error and leaves the window empty.
			if (val == null || !int.TryParse(val.ToString(), out roomTypeId))
			{
				MyLog.LogError.Invoke("SelectRoomUI CreateImp val==null");
				return;
			}
			ServerListSysDataKey roomType = Player.Me.GetRoomType(roomTypeId);
			if (roomType != null)
			{
				this.txtname.text = roomType.name;
				this.resources.LoadImage(this.titleImg, roomType.img, string.Empty);
			}
			this.list = Player.Me.GetRoomList(roomTypeId);
			this.Init();
			return;
		}
		
		private void Init()
		{
			if (this.list == null)
			{
				return;
			}
			foreach (ServerListSysData room in this.list)
			{
				GameObject itemObj = this.resources.AddGameInstanceAsSubObject("UI/Main/playingmethodItem", this.itemRoot);
				if (itemObj == null)
				{
					continue;
				}
				RoomItemUI roomItemUI = itemObj.GetComponent<RoomItemUI>();
				if (roomItemUI != null)
				{
					roomItemUI.RefreshUI(room);
				}
			}
			return;
		}
	}
}
