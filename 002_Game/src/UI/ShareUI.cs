/*
 * Shares an invite over WeChat to the room described by inviteFriendUI.room_msg. Each share method
 * builds a title and a message holding the room id and the password, shown as 无 when there is
 * none. It then asks the world server for the share base URL and, on reply, appends roomNo and an
 * escaped roomPassword as query parameters. ShareToChat and ShareToFriends differ only in the
 * scene value they pass, 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;
using Game.UI;
using Game.Platform;

namespace Game.UI
{
    public class ShareUI : View
    {

        public InviteFriendUI inviteFriendUI;

        void Start()
        {

        }

        void Update()
        {

        }


        /// <summary>
        /// Only logs the share base URL returned by the world server.
        /// </summary>
        public void Test()
        {
            Player.Me.SendToWorld("GetWeChatShareUrl").OnResult += (obj) =>
            {
                Debug.Log(obj as string);
            };
        }

        public void ShareToChat()
        {
            string title = Singleton<ClientString>.singleton.GetClientString(51000);
            string pwd;
            if (string.IsNullOrEmpty(inviteFriendUI.room_msg.password))
            {
                pwd = "无";
            }
            else
            {
                pwd = inviteFriendUI.room_msg.password;
            }
            string content = Singleton<ClientString>.singleton.GetClientString(51001, inviteFriendUI.room_msg.roomid.ToString(),
                pwd);
            Player.Me.SendToWorld("GetWeChatShareUrl").OnResult += (obj) =>
            {
                // The ?? "" turns a null password into an empty parameter. EscapeDataString
                // percent-encodes characters such as & and =, so a password cannot break the query
                // string. The message text shows 无, but the URL carries the raw password.
                Game.Platform.WeChatShare.WeChatShareCore(obj as string+ "/?roomNo="+ inviteFriendUI.room_msg.roomid+ "&roomPassword=" + System.Uri.EscapeDataString(inviteFriendUI.room_msg.password ?? ""), title, content, 0, null, 0);
            };
        }

        public void ShareToFriends()
        {
            string pwd;
            if (string.IsNullOrEmpty(inviteFriendUI.room_msg.password))
            {
                pwd = "无";
            }
            else
            {
                pwd = inviteFriendUI.room_msg.password;
            }
            string content = Singleton<ClientString>.singleton.GetClientString(51001, inviteFriendUI.room_msg.roomid.ToString(),
                pwd);
            string title = Singleton<ClientString>.singleton.GetClientString(51000);
            Player.Me.SendToWorld("GetWeChatShareUrl").OnResult += (obj) =>
            {
                Game.Platform.WeChatShare.WeChatShareCore(obj as string+ "/?roomNo=" + inviteFriendUI.room_msg.roomid + "&roomPassword=" + System.Uri.EscapeDataString(inviteFriendUI.room_msg.password ?? ""), title, content, 1, null, 0);
            };
        }

    }
}
