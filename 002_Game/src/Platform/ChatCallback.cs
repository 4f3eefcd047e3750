/*
 * Relays chat events, each arriving as one string, to the current player's chat object, the cached
 * friend info and any open UI windows.
 */
using UnityEngine;

namespace Game.Platform
{
    public class ChatCallback : MonoBehaviour
    {
        /// <summary>
        /// Read from Player.Me on every access, so each handler sees the current chat object, which
        /// may be null.
        /// </summary>
        public IChat curChat
        {
            get { return Player.Me.chat; }
        }

        //点击消息
        public void onMessageClick(string message)
        {
            MyLog.Log("onMessageClick call back uid:{0}", message);
            if (curChat != null)
            {
                curChat.OnMessageClick(message);
            }
        }
        //要求客户端重新获取token
        public void reGetToken()
        {
            // Sends "RefreshRongToken" to the server through SendR rather than raising
            // IChat.ReGetToken, and does so only when a chat object exists.
            MyLog.Log("reGetToken");
            if (curChat != null)
            {
                Player.Me.SendR("RefreshRongToken");
            }
        }
        //客户端刷新某用户信息
        public void onRefreshUserInfo(string uid)
        {
            MyLog.Log("onRefreshUserInfo {0}", uid);
            // The player's own account is refreshed from baseInfo; any other uid needs an entry in
            // friendInfoDic, and unknown uids are ignored.
            if (uid == Player.Me.baseInfo.account)
            {
                
                Player.Me.chat.SetUserInfo(Player.Me.baseInfo.account, Player.Me.baseInfo.name, Resource360StoreHelper.GetIconUrl(Player.Me.baseInfo.icon_id,Player.Me.baseInfo.customIcon));
            }
            else
            {
                Game.Data.PlayerInfo pl_info;
                if (Player.Me.friendInfoDic.TryGetValue(uid, out pl_info))
                {
                    Player.Me.chat.SetUserInfo(uid, pl_info.name, Resource360StoreHelper.GetIconUrl(pl_info.icon_id,pl_info.customIcon));
                }
            }
        }
        //客户端拿到未读消息 调用
        public void onRecevieUnReadCount(string json)
        {
            MyLog.Log("onRecevieUnReadCount {0}", json);

            UnReadMsgList list = UnReadMsgList.CreateFromJSON(json);
            // A parse result of null or an empty item list returns before UpdateUnreadMsg is
            // called.
            if (list == null) return;

            MyLog.Log("UnReadMsgList count {0}", list.items.Count);
            if (list.items.Count <= 0)
                return;

            Player.Me.UpdateUnreadMsg(list.items);
        }
        //未读消息总数
        public void onTotalUnReadCount(string count)
        {
            MyLog.Log("onTotalUnReadCount {0}", count);
            // int.Parse throws on non-numeric text; zero or negative counts return early, while
            // "3" passes 3 to MainUI.ShowFriendMsg.
            int unreadCount = int.Parse(count);
            if (unreadCount <= 0)
                return;

            // Per-conversation counts are re-requested only while FriendUI is open; MainUI's badge
            // is updated independently.
            UI.Window win = Singleton<UI.UIMgr>.singleton.Find("FriendUI");
            if (win != null)
            {
                Player.Me.chat.UnReadCountJson();//刷新好友跟系统的未读数量
            }

            win = Singleton<UI.UIMgr>.singleton.Find("MainUI");
            if (win != null)
            {
                UI.MainUI mainUI = win.view as UI.MainUI;
                if (mainUI != null)
                {
                    mainUI.ShowFriendMsg(unreadCount);
                }
            }
        }

        public void onUserDetail(string uid)
        {
            MyLog.Log("onUserDetail uid={0}", uid);

        }

        public void onSendMessageSuccess(string param)
        {
            MyLog.Log("onSendMessageSuccess");
        }

        //系统消息未读总数
        public void onSyetemUnReadCount(string param)
        {
            MyLog.Log("onSyetemUnReadCount");
        }

        //客户端拿到系统消息未读数
        public void onRecevieSysUnReadCount(string param)
        {
            MyLog.Log("onRecevieSysUnReadCount");
        }
    }
}
