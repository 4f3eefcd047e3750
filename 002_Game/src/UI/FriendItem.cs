/*
 * One row of a friend list, used for own friends, search results, pending requests and invites, as
 * chosen by FriendUI_Type. SetFriendInfo and RefreshPlayerInfo both go through Init, which sets
 * which buttons show for the type and fills in name, level, icon, VIP, same-city marker and
 * declaration. SetFriendInfo then sets online state and the invite button. Button handlers send
 * friend requests keyed by the local guid and the row's guid. The invite button instead raises
 * OnInviteClick so a listening view can send the invite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Data;
using DG.Tweening;
using Game;
using Game.Platform;

namespace Game.UI
{
	public class FriendItem : UIItemWidget
	{
		/// <summary>
		/// Raised by OnInviteBtnClick with the row's player; InviteFriendUI subscribes only for
		/// friends it has not yet invited.
		/// </summary>
		public delegate void InviteBtnClick (PlayerInfo plyInfo);
		public event InviteBtnClick OnInviteClick;

		public Text Name;
		public Text Level;
		public RawImage Icon;
		public GameObject Online;
		public GameObject Outline;
		[IgnoreCheck]
		public GameObject FollowBtn;
		[IgnoreCheck]
		public GameObject InviteBtn;
		[IgnoreCheck]
		public GameObject AddBtn;
		[IgnoreCheck]
		public GameObject AcceptBtn;
		[IgnoreCheck]
		public GameObject RefuseBtn;
		[IgnoreCheck]
		public GameObject InfoBtn;
		[IgnoreCheck]
		public Text MsgCount;
		public Text MsgText;
		[IgnoreCheck]
		public GameObject FriendMsg;
		public GameObject VipNormal;
		public GameObject VipGray;

		[IgnoreCheck]
		public GameObject IsSameCity;

		public CommonPlayerIcon commonPlayerHead;

		private FriendUI_Type ui_type = FriendUI_Type.MyFriend;
		private FriendInfo friendInfo;
		private PlayerInfo plyInfo;
		private Data.CustomizationData mCustomInfo;
		private void Init(PlayerInfo info, FriendUI_Type type, Data.CustomizationData customInfo)
		{
			ui_type = type;
			plyInfo = info;
			this.commonPlayerHead.SetPlayerIcon (info);

			// Each listed type sets every action button, except InviteFriend, which only turns the
			// invite button on and leaves the others as the prefab set them.
			switch (ui_type) {
			case FriendUI_Type.MyFriend:
				FollowBtn.SetActive (false);
				InviteBtn.SetActive (false);
				AddBtn.SetActive (false);
				AcceptBtn.SetActive (false);
				RefuseBtn.SetActive (false);
				InfoBtn.SetActive (true);
				break;
			case FriendUI_Type.SearchFriend:
				FollowBtn.SetActive (false);
				InviteBtn.SetActive (false);
				AddBtn.SetActive (true);
				AcceptBtn.SetActive (false);
				RefuseBtn.SetActive (false);
				InfoBtn.SetActive (false);
				break;
			case FriendUI_Type.ApplyFriend:
				FollowBtn.SetActive (false);
				InviteBtn.SetActive (false);
				AddBtn.SetActive (false);
				AcceptBtn.SetActive (true);
				RefuseBtn.SetActive (true);
				InfoBtn.SetActive (false);
				break;
			case FriendUI_Type.InviteFriend:
				InviteBtn.SetActive (true);
				break;
			}
			// A null player keeps only the button layout, since every step below reads from it.
			if (info == null) {
				return;
			}
			// The same-city marker shows only when the two addresses are non-empty and equal, and
			// never on request rows. IsSameCity may be unassigned, which is why it is checked
			// first.
			if (!string.IsNullOrEmpty (info.m_sAddress) 
				&& info.m_sAddress == Player.Me.baseInfo.m_sAddress 
				&& ui_type != FriendUI_Type.ApplyFriend) 
			{
				if (IsSameCity)
				{
					IsSameCity.SetActive (true);
				}
			}
			else
			{
				if(IsSameCity)
				{
					IsSameCity.SetActive (false);
				}
			}

			var now = TimeMgr.singleton.second;
			// VIP counts as active while the current second is at or before vip_ent_time. For
			// example, now 1000 with vip_ent_time 1000 still shows VipNormal.
			if (now <= info.vip_ent_time)
			{
				VipNormal.SetActive(true);
				VipGray.SetActive(false);
			}
			else
			{
				VipNormal.SetActive(false);
				VipGray.SetActive(true);
			}

			Resource360StoreHelper.GetIconTexure(resources, Icon, info.icon_id, info.customIcon);

			Name.text = StringHelper.ComputNameAndCook (info.name);
			Level.text = "lv."+info.level;
			Online.SetActive (false);
			Outline.SetActive (false);
			
			if (customInfo != null) {
				if (!string.IsNullOrEmpty (customInfo.m_sDeclaration)) {
					MsgText.text = customInfo.m_sDeclaration;
				}
			}
		}

		public void SetFriendInfo(FriendUI_Type type,FriendInfo info)
		{
			ui_type = type;
			friendInfo = info;
			// No customization data is passed here, so friend rows never get the declaration text.
			Init (info.mFriend, type, null);
			// Online state overrides Init's choice: the invite button shows for online friends
			// whatever the type, and hides for offline ones.
			if (info.isOnline) {
				InviteBtn.SetActive (true);
				Online.SetActive (true);
				Outline.SetActive (false);
			} else {
				InviteBtn.SetActive (false);
				Online.SetActive (false);
				Outline.SetActive (true);
			}

			var now = TimeMgr.singleton.second;
			if (now <= info.mFriend.vip_ent_time)
			{
				VipNormal.SetActive(true);
				VipGray.SetActive(false);
			}
			else
			{
				VipNormal.SetActive(false);
				VipGray.SetActive(true);
			}

			if (!string.IsNullOrEmpty (info.mFriend.m_sAddress) 
				&& info.mFriend.m_sAddress == Player.Me.baseInfo.m_sAddress 
				&& ui_type != FriendUI_Type.ApplyFriend) 
			{
				if (IsSameCity) 
				{
					IsSameCity.SetActive (true);
				}
			}
			else
			{
				if (IsSameCity) 
				{
					IsSameCity.SetActive (false);
				}
			} 
		}

		public void RefreshPlayerInfo(FriendUI_Type type,PlayerInfo info,Data.CustomizationData custonInfo)
		{
			Init (info, type,custonInfo);
			plyInfo = info;
		}

		/// <summary>
		/// Only turns buttons on, never off, so it adds to whatever Init left visible.
		/// </summary>
		private void ShowBtn()
		{
			switch(ui_type)
			{
			case FriendUI_Type.MyFriend:
				FollowBtn.SetActive(true);
				break;
			case FriendUI_Type.ApplyFriend:
				AcceptBtn.SetActive(true);
				RefuseBtn.SetActive(true);
				break;
			case FriendUI_Type.SearchFriend:
				AddBtn.SetActive(true);
				break;
			case FriendUI_Type.InviteFriend:
				InviteBtn.SetActive(true);
				break;
			}
		}

		public void SetMsgCount(UnReadMsg msg)
		{
			// A null entry, or a count of zero or less, hides the badge and clears the message
			// text. Otherwise the badge shows the count and the text shows the last message.
			if (msg == null || msg.count <= 0) {
				FriendMsg.SetActive (false);
				MsgText.text = string.Empty;
			} else {
				MsgCount.text = msg.count.ToString();
				MsgText.text = msg.lastMessage;
				FriendMsg.SetActive (true);
			}
		}

		public void OnFollowBtnClick()
		{}

		public void OnInviteBtnClick()
		{
			if (plyInfo == null) {
				return;
			}
			if (OnInviteClick != null) {
				OnInviteClick (plyInfo);
			}
			// The button hides after the event is raised, even when nothing is subscribed, so a
			// row can be invited once per display.
			InviteBtn.SetActive (false);
		}

		public void OnAddBtnClick()
		{
			if (plyInfo == null) {
				return;
			}
			Player.Me.SendToWorldFriend ("ApplyFriend", Player.Me.guid, plyInfo.guid);
			Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (50081,plyInfo.name));
		}

		public void OnAcceptBtnClick()
		{
			if (plyInfo == null) {
				return;
			}
			Player.Me.SendToWorldFriend ("FriendAgree", Player.Me.guid, plyInfo.guid);
		}

		public void OnRefuseBtnClick()
		{
			if (plyInfo == null) {
				return;
			}
			Player.Me.SendToWorldFriend ("FriendIgnore", Player.Me.guid, plyInfo.guid);
		}

		public void OnInfoBtnClick()
		{
			if (plyInfo == null) {
				return;
			}
			Player.Me.SendToWorld ("GetChatPlayerInfo", plyInfo.guid);
		}

		public void OnPlayerClick()
		{
			if (plyInfo == null) {
				return;
			}
			// For own friends this caches the player by account, opens a chat with their name and
			// icon URL, drops their unread entry by guid and hides the badge. Search rows instead
			// request the player's info.
			if (ui_type == FriendUI_Type.MyFriend) {
				Player.Me.friendInfoDic [plyInfo.account] = plyInfo;
				Player.Me.chat.OpenConversation (plyInfo.account, plyInfo.name,"#ffffff");
				Player.Me.chat.SetUserInfo (plyInfo.account, plyInfo.name,Resource360StoreHelper.GetIconUrl(plyInfo.icon_id, plyInfo.customIcon));
				Player.Me.unreadMsgDic.Remove (plyInfo.guid);
				FriendMsg.SetActive (false);
			} else if (ui_type == FriendUI_Type.SearchFriend) {
				Player.Me.SendToWorld ("GetChatPlayerInfo", plyInfo.guid);
			}
		}
	}
}
