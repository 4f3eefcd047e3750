// A stand-in for the chat SDK (com.welnodor.unitychat.UnityChatInterface, a RongCloud-style IM), not the real one. connect
// takes the chat token the game server signed for the user (else it asks for a new one: ChatCallback.reGetToken). Messages
// go through a mailbox folder that all clients on this machine share (one file of lines per receiver); the unread counts
// answer ChatCallback.onTotalUnReadCount / onRecevieUnReadCount, and a message that arrives while connected raises
// onTotalUnReadCount as the service's push does; openConversation shows a conversation as the object
// "ChatConversation", whose OnMessageClick(index) is the user's tap on an invitation (ChatCallback.onMessageClick).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AndroidSdk
{
    public class UnityChatInterface
    {
        public static string mailbox = Path.Combine(Path.GetTempPath(), "standin-chat");
        static readonly UnityChatInterface sInstance = new UnityChatInterface();
        string mUid;
        // the size of the user's mailbox at the last look
        long mLength;

        public static UnityChatInterface getInstance() { return sInstance; }

        public int initChat(object activity)
        {
            Java.Log("chat initChat");
            return 0;
        }

        public int connect(string uid, string token)
        {
            Java.Log("chat connect {0}", uid);
            if (token != SignIn.Sign("chat:" + uid))
            {
                mUid = null;
                UnityPlayer.UnitySendMessage("ChatCallback", "reGetToken", "");
                return -1;
            }
            mUid = uid;
            mLength = Length();
            if (GameObject.Find("ChatPush") == null) UnityEngine.Object.DontDestroyOnLoad(new GameObject("ChatPush").AddComponent<ChatPush>());
            return 0;
        }

        public int disConnect(bool receivePush)
        {
            Java.Log("chat disConnect push={0}", receivePush);
            mUid = null;
            return 0;
        }

        public int disableMessageAlertSound(bool disable)
        {
            Java.Log("chat disableMessageAlertSound {0}", disable);
            return 0;
        }

        public int setUserInfo(string uid, string nickname, string photo)
        {
            Java.Log("chat setUserInfo {0} {1} {2}", uid, nickname, photo);
            return 0;
        }

        // One line a message: sender, room, password, text.
        public int sendMessage(string uid, string message, string room, string password)
        {
            Java.Log("chat sendMessage to {0}: {1} room={2}", uid, message, room);
            if (mUid == null) return -1;
            Directory.CreateDirectory(mailbox);
            File.AppendAllText(Box(uid), string.Join("\t", mUid, room, password, message.Replace('\t', ' ').Replace('\n', ' ')) + "\n");
            UnityPlayer.UnitySendMessage("ChatCallback", "onSendMessageSuccess", uid);
            return 0;
        }

        public int totalUnReadCount()
        {
            int n = Unread().Count;
            UnityPlayer.UnitySendMessage("ChatCallback", "onTotalUnReadCount", n.ToString());
            return n;
        }

        public int unReadCountJson()
        {
            string json = "[" + string.Join(",", Unread().GroupBy(m => m[0]).Select(g =>
                string.Format("{{\"uid\":\"{0}\",\"count\":{1},\"time\":0,\"lastMessage\":\"{2}\"}}", g.Key, g.Count(), g.Last()[3].Replace("\"", "'")))) + "]";
            UnityPlayer.UnitySendMessage("ChatCallback", "onRecevieUnReadCount", json);
            return 0;
        }

        // Shows the sender's messages; they count as read from then on.
        public int openConversation(string uid, string title, string bgcolor)
        {
            Java.Log("chat openConversation {0} {1}", uid, title);
            List<string[]> all = Unread();
            GameObject go = GameObject.Find("ChatConversation") ?? new GameObject("ChatConversation");
            UnityEngine.Object.DontDestroyOnLoad(go);
            ChatConversation view = go.GetComponent<ChatConversation>() ?? go.AddComponent<ChatConversation>();
            view.Show(title, all.Where(m => m[0] == uid).ToList());
            Keep(all.Where(m => m[0] != uid));
            return 0;
        }

        public int removeConversation(string uid)
        {
            Java.Log("chat removeConversation {0}", uid);
            Keep(Unread().Where(m => m[0] != uid));
            return 0;
        }

        // Each frame (ChatPush): a message that came into the mailbox since the last look raises the unread count.
        internal void Receive()
        {
            long length = Length();
            if (length > mLength) totalUnReadCount();
            mLength = length;
        }

        long Length() { return mUid != null && File.Exists(Box(mUid)) ? new FileInfo(Box(mUid)).Length : 0; }

        string Box(string uid) { return Path.Combine(mailbox, Uri.EscapeDataString(uid) + ".txt"); }

        List<string[]> Unread()
        {
            if (mUid == null || !File.Exists(Box(mUid))) return new List<string[]>();
            return File.ReadAllLines(Box(mUid)).Where(l => l.Length > 0).Select(l => l.Split('\t')).Where(m => m.Length == 4).ToList();
        }

        void Keep(IEnumerable<string[]> messages)
        {
            if (mUid != null && File.Exists(Box(mUid)))
                File.WriteAllLines(Box(mUid), messages.Select(m => string.Join("\t", m)).ToArray());
        }
    }

    // The chat service's push: looks at the connected user's mailbox each frame.
    public class ChatPush : MonoBehaviour
    {
        void Update() { UnityChatInterface.getInstance().Receive(); }
    }

    // The chat SDK's conversation screen: one Text per message; a tap on one joins the room it invites to.
    public class ChatConversation : MonoBehaviour
    {
        List<string[]> mMessages = new List<string[]>();

        public void Show(string title, List<string[]> messages)
        {
            mMessages = messages;
            foreach (Transform child in transform) Destroy(child.gameObject);
            for (int i = 0; i < messages.Count; i++)
            {
                GameObject line = new GameObject("message" + i);
                line.transform.SetParent(transform);
                line.AddComponent<UnityEngine.UI.Text>().text = title + ": " + messages[i][3];
            }
        }

        public void OnMessageClick(string index)
        {
            string[] m = mMessages[int.Parse(index)];
            int room;
            string json = string.Format("{{\"roomid\":{0},\"password\":\"{1}\"}}", int.TryParse(m[1], out room) ? room : 0, m[2]);
            UnityPlayer.UnitySendMessage("ChatCallback", "onMessageClick", json);
        }
    }
}
