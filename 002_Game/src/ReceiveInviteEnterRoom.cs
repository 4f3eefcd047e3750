/*
 * Shows an invitation from another player to join a room. CreateImp fills the name and icon from a
 * PlayerInfo, and a caller then supplies the message id, room id and password through setInfo.
 * Accepting sends JoinRoom unless the local player is under punishment; in that case a tips view
 * opens and this view stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Data;
using Game.UI;

namespace Game
{
	public class ReceiveInviteEnterRoom : Game.UI.View
	{
		[SerializeField] private Text playerName;
		[SerializeField] private RawImage playerIcon;
		[SerializeField] private Text textInfo;		
		[SerializeField] private Button AcceptBtn;
		
		private PlayerInfo Info;
		int msgId = 0;
		int roomId = -1;
		string roomPw = string.Empty;
		
		protected override void CreateImp(object val)
		{
			Info = val as PlayerInfo;
			Init (Info);
		}
		
		private void Init(PlayerInfo friend)
		{
			roomId = -1;
			Info = friend;
			playerName.text = friend.name;
			Resource360StoreHelper.GetIconTexure(resources, playerIcon,friend.icon_id,friend.customIcon);
		}

		public void setInfo(int nMsgId, int nRoomId, string strRoomPw, bool HideAccept)
		{
			textInfo.text = Singleton<ClientString>.singleton.GetClientString(nMsgId, nRoomId);
			roomId = nRoomId;
			roomPw = strRoomPw;
			bool showAccept = true;
			if (HideAccept) 
			{
				showAccept = false;
			}
			AcceptBtn.interactable = showAccept;
		}

		public void OnAcceptBtnClick()
		{
			bool isPunish = Player.Me.isInPunish();
			if (isPunish)
			{
				Singleton<Game.UI.UIMgr>.singleton.Open("TipoffTipsUI");
			}
			else
			{
				// Init resets roomId to -1, so unless setInfo later gives a positive id, accepting
				// only closes the view.
				if(roomId > 0)
				{
					Player.Me.SendR("JoinRoom", roomId, roomPw);
				}
				Close();
			}
		}
		
		public void OnRefuseBtnClick()
		{
			Close();
		}
	}
}
