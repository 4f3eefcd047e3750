/*
 * Shows an incoming friend request built from the FriendInfo passed to CreateImp. Accepting sends
 * FriendAgree with the local guid and the sender's guid. It then hides the friend-message marker
 * on MainUI and closes. Refusing only closes the view and sends nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Data;
using Game.UI;

namespace Game
{
	public class ReceiveInviteUI : Game.UI.View
	{
		[SerializeField] private Text playerName;
		[SerializeField] private RawImage playerIcon;
		[SerializeField] private Text textInfo;		
		
		private FriendInfo data;
		private FriendInfo friendInfo;
		
		protected override void CreateImp(object val)
		{
			data = val as FriendInfo;
			Init (data);
		}
		
		private void Init(FriendInfo friend)
		{
			friendInfo = friend;
			playerName.text = friend.mFriend.name;
			Resource360StoreHelper.GetIconTexure(resources, playerIcon,friend.mFriend.icon_id,friend.mFriend.customIcon);
		}
		
		public void OnAcceptBtnClick()
		{
			if(friendInfo == null){return;}

			Player.Me.SendToWorldFriend("FriendAgree",Player.Me.guid,friendInfo.mFriend.guid);
			
			// MainUI may not be open, or may hold another view, so each step is checked for null
			// before the marker is hidden.
			Game.UI.Window mainUIWin = Singleton<Game.UI.UIMgr>.singleton.Find("MainUI");
			if (mainUIWin != null) {
				Game.UI.MainUI mainUI = mainUIWin.view as Game.UI.MainUI;
				if(mainUI != null)
				{
					mainUI.OnHideObjFriendMsg();
				}
			}
			Close ();
		}
		
		public void OnRefuseBtnClick()
		{
			if(friendInfo == null){return;}

			Close ();
		}
	}
}
