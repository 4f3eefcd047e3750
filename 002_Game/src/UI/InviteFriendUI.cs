/*
 * Invites online friends to the room given by the RoomMessage passed to CreateImp. CreateImp
 * requests the friend list and shows the WeChat share buttons when WeChat is installed.
 * ShowAllFriend then builds one FriendItem per online friend, oldest first. Each invite sends a
 * chat message with the room id and password plus a FriendInvite request, and records the guid in
 * Player.Me.invite_List so that friend is not invited again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace Game.UI
{
	public class RoomMessage
	{
		public int roomid;
		public string password;
		public int player_count;
	}

    public class InviteFriendUI : View
    {
		public GameObject sharechat;
		public GameObject sharefriend;
		
		public Text friend_count;
		public Transform content;
		public ScrollRect scroll;
		public GameObject no_friend;
		private FriendUI_Type cur_type;
		
		private Dictionary<Guid,GameObject> myFriendDic = new Dictionary<Guid, GameObject>();
		
		private List<FriendInfo> onLineList = new List<FriendInfo>();
		private List<FriendInfo> offLine = new List<FriendInfo>();

		public RoomMessage room_msg;

        protected override void CreateImp(System.Object val)
        {
			room_msg = val as RoomMessage;
			ShowDate (FriendUI_Type.InviteFriend);
			if (Platform.PlatWeChatAndroid.IsWechatInstalledLxy())
			{
				sharechat.SetActive(true);
				sharefriend.SetActive(true);
			}
        }
		private void ShowDate(FriendUI_Type type)
		{
			cur_type = type;
			Player.Me.SendToWorldFriend ("GetFriendsToClient", Player.Me.guid);
		}
		
		public void ShowAllFriend()
		{
			SortFriendList (Player.Me.friendDic);
			if(Player.Me.friendDic.Count>0)
			{
				no_friend.SetActive(false);
			}
			else
			{
				no_friend.SetActive(true);
			}
		}

		private void SortFriendList(Dictionary<Guid,FriendInfo> list)
		{
			if (list == null) {
				return;
			}
			foreach (KeyValuePair<Guid,FriendInfo> kp in list) {
				if(kp.Value.isOnline)
				{
					onLineList.Add(kp.Value);
				}
			}
			
			onLineList.Sort (new Comparison<FriendInfo> (this.SortFriend));
			
			// myFriendDic is cleared before loading because Add rejects a guid that is already
			// present.
			myFriendDic.Clear();
			
			LoadFriendList (onLineList);
			
			friend_count.text = Singleton<ClientString>.singleton.GetClientString (30041,
			                                                                       onLineList.Count.ToString () + "/" + Player.Me.friendDic.Count.ToString ());
		}
		
		private void LoadFriendList(List<FriendInfo> list)
		{
			if (list == null || list.Count <= 0) {
				return;
			}
			foreach(FriendInfo i in list)
			{
				GameObject obj = resources.AddGameInstanceAsSubObject("UI/Main/InviteFrienditem", content);
				if (obj == null) {
					continue;
				}
				FriendItem item = obj.GetComponent<FriendItem> ();
				if (item == null) {
					continue;
				}				
				item.SetFriendInfo(cur_type,i);
				// Friends already in invite_List get no handler and a hidden invite button; the
				// others route the button to OnInviteClick.
				if(!Player.Me.invite_List.Contains(i.mFriend.guid))
				{
					item.OnInviteClick += OnInviteClick;
				}
				else
				{
					item.InviteBtn.SetActive(false);
				}
				myFriendDic.Add(i.mFriend.guid,obj);
			}
		}
		
		// 单个邀请
		public void OnInviteClick(PlayerInfo plyInfo)
		{
			// Needs both a player and room data; if CreateImp got no RoomMessage, nothing is sent.
			if (plyInfo == null || room_msg == null) {
				return;
			}
			Player.Me.chat.SendMsg(plyInfo.account, Singleton<ClientString>.singleton.GetClientString (30040, room_msg.roomid),room_msg.roomid.ToString(),room_msg.password);
			Player.Me.SendToWorldFriend("FriendInvite",Player.Me.guid,plyInfo.guid,30040,room_msg.roomid,room_msg.password);
			Player.Me.invite_List.Add(plyInfo.guid);
		}
		
		private int SortFriend(FriendInfo one,FriendInfo two)
		{
			return one.createTime.CompareTo(two.createTime);
		}
		
		public void OnAllInviteClick()
		{
			// Skips friends already invited and closes the view after the loop, even if every
			// friend was skipped.
			foreach(FriendInfo i in onLineList)
			{
				if(Player.Me.invite_List.Contains(i.mFriend.guid))
				{continue;}
				OnInviteClick(i.mFriend);
				Player.Me.invite_List.Add(i.mFriend.guid);
			}
			Close();
		}
    }
}
