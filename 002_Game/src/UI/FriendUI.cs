/*
 * Friend panel with tabs for own friends, friend requests and search. ClickTypeBtn highlights one
 * of three buttons and passes a zero-based tab to OnFriendBtnClick, which picks the page, content
 * parent and scroll view, then loads the tab through ShowDate. Own friends are requested from the
 * world server and drawn by ShowAllFriend. Requests come from Player.Me.friend_Receive_Apply, and
 * search clears the input and sends RefreshFriend. Rows are FriendItem instances kept by guid in
 * myFriendDic, so DeleteMyFriend and UpdateFriendMsg can reach them; RemoveGrid destroys them all.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using Game.Platform;
using Game.Collections;

namespace Game.UI
{
    public class FriendUI : View
    {
		public List<SelectImage> big_btn_list=new List<SelectImage>();
		public List<GameObject> page_list=new List<GameObject>();
		public List<Transform> content_list=new List<Transform>();
		private Transform content;
		private ScrollRect scroll;
		public Text friend_count;
		public InputField search_input;
		public GameObject no_friend;
		public GameObject no_apply;
		public Text txtMsgCount;
		public GameObject objFriendMsg;
		private FriendUI_Type cur_type;
		private Dictionary<Guid,FriendItem> myFriendDic = new Dictionary<Guid, FriendItem>();

		private List<FriendInfo> onLineList = new List<FriendInfo>();
		private List<FriendInfo> offLineList = new List<FriendInfo>();

		/// <summary>
		/// These are keys for btnDic. ClickTypeBtn subtracts one to get the tab index, so SIX_ID
		/// opens tab 0.
		/// </summary>
		private const int SIX_ID = 1;
		private const int NINE_ID = 2;
		private const int TWELVE_ID = 3;
		
		public ButtonItem sixBtnItem;
		public ButtonItem nineBtnItem;
		public ButtonItem twelveBtnItem;
		
		Dictionary<int, ButtonItem> btnDic = new Dictionary<int, ButtonItem>();

        protected override void CreateImp(System.Object val)
        {			
			btnDic.Add(SIX_ID,sixBtnItem);
			btnDic.Add(NINE_ID,nineBtnItem);
			btnDic.Add(TWELVE_ID,twelveBtnItem);
			
			// Opening the first tab at creation sets content and scroll before any list is loaded.
			ClickTypeBtn(SIX_ID);
        }

		private void ShowDate(FriendUI_Type type)
		{
			cur_type = type;
			switch (cur_type) {
			case FriendUI_Type.MyFriend:
				// No rows are built here; ShowAllFriend builds them later from
				// Player.Me.friendDic.
				Player.Me.friendListTime = TimeMgr.singleton.Now;
				RemoveGrid();
				Player.Me.SendToWorldFriend ("GetFriendsToClient", Player.Me.guid);
				break;
			case FriendUI_Type.ApplyFriend:
				RemoveGrid();
				Dictionary<System.Guid, FriendInfo> applyDic = Player.Me.friend_Receive_Apply;
				List<FriendInfo> applyList = new List<FriendInfo>();
				foreach (KeyValuePair<Guid, FriendInfo> kp in applyDic) {
					applyList.Add (kp.Value);
				}
				applyList.Sort (new Comparison<FriendInfo> (this.SortFriend));
				LoadFriendList (applyList);
				break;
			case FriendUI_Type.SearchFriend:
				OnClearSearchClick ();
				break;
			default:
				break;
			}
		}

		public void ShowInviteMsg()
		{
			var inviteCount = Player.Me.friend_Receive_Apply.Count;
			if(inviteCount > 0)
			{
				txtMsgCount.text = inviteCount.ToString();
				objFriendMsg.SetActive(true);
			}
			else
			{
				objFriendMsg.SetActive(false);
			}

			MyLog.Log("ShowFriendMsg {0}", inviteCount);
		}

		public void ShowAllFriend()
		{
			SortFriendList (Player.Me.friendDic);

			ShowInviteMsg();
		}

		public void ShowApplyFriend(Dictionary<Guid,FriendInfo> dic)
		{
			RemoveGrid ();
			List<FriendInfo> list = new List<FriendInfo> ();
			foreach (KeyValuePair<Guid, FriendInfo> kp in dic) {
				list.Add(kp.Value);
			}
			list.Sort (new Comparison<FriendInfo> (this.SortFriend));
			LoadFriendList (list);
		}

		public void ShowRefreshFriend(Game.Collections.Queue<FriendAsyncData> list)
		{
			RemoveGrid ();
			LoadPlayerList (list);
		}

		public void ShowFindFriend(FriendPlayerInfo ply)
		{
			RemoveGrid ();
			if(!ply.isSucceed)
			{return;}
			LoadPlayer (ply.playInfo,ply.CustomInfo);
		}

		private void SortFriendList(Dictionary<Guid,FriendInfo> list)
		{
			// Online friends load before offline ones, and each group is sorted by createTime,
			// oldest first. The lists are kept so that UpdateFriendCount and DeleteMyFriend can
			// use the online count.
			onLineList.Clear ();
			offLineList.Clear ();

			foreach (KeyValuePair<Guid,FriendInfo> kp in list) {
				if(kp.Value.isOnline)
				{
					onLineList.Add(kp.Value);
				}
				else
				{
					offLineList.Add(kp.Value);
				}
			}

			onLineList.Sort (new Comparison<FriendInfo> (this.SortFriend));
			offLineList.Sort (new Comparison<FriendInfo> (this.SortFriend));

			LoadFriendList (onLineList);
			LoadFriendList (offLineList);

			UpdateFriendCount ();
		}

		private void UpdateFriendCount()
		{
			if (cur_type == FriendUI_Type.MyFriend) {
				// Shows online over total, e.g. 3 of 10 friends online gives "3/10" passed into
				// client string 30041.
				friend_count.text = Singleton<ClientString>.singleton.GetClientString (30041,
					 onLineList.Count.ToString () + "/" + Player.Me.friendDic.Count.ToString ());
				if (Player.Me.friendDic.Count > 0) {
					no_friend.SetActive (false);
				} else {
					no_friend.SetActive (true);
				}
			} else if (cur_type == FriendUI_Type.ApplyFriend) {
				if (Player.Me.friend_Receive_Apply.Count <= 0) {
					no_apply.SetActive (true);
				} else {
					no_apply.SetActive (false);
				}
			}
		}

		private void LoadFriendList(List<FriendInfo> list)
		{
			for (int i = 0, c = list.Count; i < c; i++) {
				// On the request tab, requests created at or before now minus
				// friend_apply_save_day days are skipped. With a 7-day limit, a request from 8
				// days ago is not shown.
				if(cur_type == FriendUI_Type.ApplyFriend 
					&& list[i].createTime <= TimeMgr.singleton.Now.AddDays(-TableMgr.singleton.values.friend_apply_save_day))
				{
					continue;
				}
				GameObject obj = resources.AddGameInstanceAsSubObject("UI/Main/FriendItem", content);
				if (obj == null) {
					continue;
				}
				FriendItem item = obj.GetComponent<FriendItem> ();
				if (item == null) {
					continue;
				}
				item.SetFriendInfo(cur_type,list[i]);
				// Rows are stored by friend guid so that later unread-message and delete updates
				// can find them.
				item.SetMsgCount(Player.Me.GetUnreadMsgCount(list[i].mFriend.guid));
				if (list [i].mFriend != null) {
					myFriendDic [list [i].mFriend.guid] = item;
				}
			}
		}

		/// <summary>
		/// Only a guid with a stored row has any effect. Its row is destroyed, the first matching
		/// online entry is removed, and the count and request badge are refreshed; offLineList is
		/// left as it is.
		/// </summary>
		public void DeleteMyFriend(System.Guid guid)
		{
			FriendItem item;
			if(myFriendDic.TryGetValue(guid, out item))
			{
				myFriendDic.Remove(guid);
				resources.DeleteInstance(item.gameObject);
				foreach(var friend in onLineList)
				{
					if(friend.mFriend.guid == guid)
					{
						// The break stops the loop right after removing, because the list has
						// changed under the enumerator.
						onLineList.Remove(friend);
						break;
					}
				}
				
				UpdateFriendCount();
				
				ShowInviteMsg();
			}
		}

		private void LoadPlayerList(Game.Collections.Queue<FriendAsyncData> list)
		{
			// Dequeues exactly as many items as the queue held at the start, which empties the
			// caller's queue.
			if (list == null || list.Count <= 0) {
				return;
			}
			for (int i = 0, c = list.Count; i < c; i++) {
				FriendAsyncData data = list.Dequeue();
				LoadPlayer(data.info,data.customInfo);
			}
		}

		private void LoadPlayer(PlayerInfo ply,Data.CustomizationData customInfo)
		{
			if (ply == null) {
				return;
			}
			GameObject obj = resources.AddGameInstanceAsSubObject("UI/Main/FriendItem", content);
			if (obj == null) {
				return;
			}
			FriendItem item = obj.GetComponent<FriendItem> ();
			if (item == null) {
				return;
			}
			item.RefreshPlayerInfo(cur_type,ply,customInfo);
			myFriendDic [ply.guid] = item;
		}

		private void RemoveGrid()
		{
			// Does nothing until a tab has set content. The scroll resets to the top only when at
			// least one row existed.
			if (content == null) {
				return;
			}
			FriendItem[] items = content.GetComponentsInChildren<FriendItem> ();
			for (int i = 0; i < items.Length; i++) {
				resources.DeleteInstance (items [i].gameObject);
				scroll.verticalNormalizedPosition=1;
			}
			myFriendDic.Clear ();
		}
		
		#region 朋友界面事件
		public void OnFriendBtnClick(int type)
		{
			// Only indexes present in all three lists are handled, so a type beyond them hides
			// every page and leaves content unchanged.
			for (int i = 0; i < big_btn_list.Count&&i<content_list.Count&&i<page_list.Count; i++) {
				if(type == i)
				{
					content=content_list[i];
					scroll=content.parent.GetComponent<ScrollRect>();
					page_list[i].SetActive(true);
				}
				else
				{
					page_list[i].SetActive(false);
				}
			}
			ShowDate((FriendUI_Type)type);
		}

		public void OnClearSearchClick()
		{
			search_input.text = string.Empty;
			Player.Me.SendToWorldFriend ("RefreshFriend", Player.Me.guid);
		}

		public void OnSearchClick()
		{
			string account = search_input.text;
			if (string.IsNullOrEmpty (account)) {
				Player.Me.SendToWorldFriend ("RefreshFriend", Player.Me.guid);
				return;
			}
			RemoveGrid ();
			// Input starting with '#' is read as a numeric user id; for example "#1234" sends
			// FindFriendByUserId with 1234. Anything else searches by name. An invalid number, or
			// the player's own id or name, sends nothing, but the grid has already been cleared.
			if (account.IndexOf ('#') == 0) {
				int user_id = 0;
				if(! int.TryParse(account.Substring(1), out user_id)){return;}
				if(user_id == Player.Me.data.baseInfo.user_id){return;}
				Player.Me.SendToWorldFriend ("FindFriendByUserId", Player.Me.guid,user_id);
			} else {
				if(account == Player.Me.data.baseInfo.name){return;}
				Player.Me.SendToWorldFriend ("FindFriendByName", Player.Me.guid,account);
			}
		}
		
		private int SortFriend(FriendInfo one,FriendInfo two)
		{
			return one.createTime.CompareTo(two.createTime);
		}
		
		public void UpdateFriendMsg()
		{
			// Only unread entries whose guid has a row are applied; rows with no entry keep their
			// badge.
			foreach(KeyValuePair<Guid,UnReadMsg> kp in Player.Me.unreadMsgDic)
			{
				FriendItem item;
				if(myFriendDic.TryGetValue(kp.Key,out item))
				{
					item.SetMsgCount(kp.Value);
				}
			}
		}

		public void ClickTypeBtn(int type)
		{
			foreach(var v in btnDic)
			{
				v.Value.SetEnable(v.Key == type);
			}
			
			OnFriendBtnClick (type - 1);
		}		
		#endregion
    }
}
