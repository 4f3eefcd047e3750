/*
 * Android implementation of IChat that forwards each chat operation to a Java chat object through
 * AndroidMgr.SafeCall. The Java object is fetched from the class's static getInstance and given
 * the current activity through initChat on first use. It is then cached in a static field shared
 * by every Chat instance. If the object cannot be obtained or a call throws, SafeCall logs the
 * error and returns -1000111 instead, so no Java failure escapes as an exception.
 */
using UnityEngine;
using Game;
using Game.Data;
using Game.UI;

namespace Game.Platform.Android
{
    public class Chat : IChat
    {
        /// <summary>
        /// The lazy getter only caches a non-null result. If getInstance fails, obj stays null, the
        /// null SafeCall for initChat does nothing, and the next access tries the whole lookup
        /// again.
        /// </summary>
        static AndroidJavaObject chatObj
        {
            get
            {
                if (obj == null)
                {
                    AndroidJavaClass _class =  Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unitychat.UnityChatInterface");
                    obj = AndroidMgr.SafeCall<AndroidJavaObject>(null,_class, "getInstance");
                    AndroidMgr.SafeCall(obj, "initChat", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                }

                return obj;
            }
        }

        public override void Connect(string uid, string token)
        {
            MyLog.Log("Connect {0}", uid);
            // -1000111 is the value SafeCall returns when chatObj is null or the Java call throws.
            int code = AndroidMgr.SafeCall(-1000111, chatObj, "connect", uid, token);
        }

        public override void DisableMessageAlertSound(bool disable)
        {
            MyLog.Log("disableMessageAlertSound");
            AndroidMgr.SafeCall(-1000111, chatObj, "disableMessageAlertSound", disable);
        }

        public override void Disconnect(bool isReceivePush)
        {
            MyLog.Log("Disconnect ");
            int code = AndroidMgr.SafeCall(-1000111, chatObj, "disConnect", isReceivePush);
        }

        public override void OpenConversation(string uid, string title, string bgcolor)
        {
            MyLog.Log("OpenConversation ");
            int code = AndroidMgr.SafeCall(-1000111, chatObj, "openConversation", uid, title, bgcolor);
        }

        public override void OpenSystemConversation()
        {
            
        }

        public override void RemoveConversation(string uid)
        {
            MyLog.Log("RemoveConversation");
            AndroidMgr.SafeCall(-1000111, chatObj, "removeConversation", uid);
        }

        public override void SendMsg(string uid, string message, string roomid, string password)
        {
            MyLog.Log("SendMessage ");
            int code = AndroidMgr.SafeCall(-1000111, chatObj, "sendMessage", uid, message, roomid, password);
        }

        public override void SetUserInfo(string uid, string nickname, string photouri)
        {
            AndroidMgr.SafeCall(-1000111, chatObj, "setUserInfo", uid, nickname, photouri);
        }

        public override void SysUnReadCount()
        {
            
        }
        public override void SysUnReadCountJson()
        {

        }
        /// <summary>
        /// With no Java object, or when the call fails, this returns -1000111 rather than a count,
        /// so callers must not treat every result as a real count.
        /// </summary>
        public override int TotalUnReadCount()
        {
            return AndroidMgr.SafeCall(-1000111, chatObj, "totalUnReadCount");
        }

        public override void UnReadCountJson()
        {
            AndroidMgr.SafeCall(-1000111, chatObj, "unReadCountJson");
        }

        /// <summary>
        /// Static, so every Chat instance shares the one initialised Java object.
        /// </summary>
        private static AndroidJavaObject obj = null;
    }
}
