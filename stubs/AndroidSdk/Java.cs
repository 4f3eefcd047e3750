// Stand-ins for the Android Java SDKs of the phone build, not the real ones: registers each with the engine stand-in
// under its Java class name, and carries their answers to the game as UnityPlayer.UnitySendMessage does (on the main
// thread, in a later frame, to the object of that name).
using System.Collections.Generic;
using UnityEngine;

namespace AndroidSdk
{
    public static class Java
    {
        static readonly Queue<string[]> sMessages = new Queue<string[]>();
        static MessagePump sPump;

        public static void Register()
        {
            AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
            AndroidJavaClass.Register("com.fenvitor360.UnitySDK", typeof(UnitySDK360));
            AndroidJavaClass.Register("com.welnodor.unitylogin.UnityLoginInterface", typeof(UnityLoginInterface));
            AndroidJavaClass.Register("com.welnodor.unityshare.UnityShareInterface", typeof(UnityShareInterface));
            AndroidJavaClass.Register("com.welnodor.sdk.SdkService", typeof(SdkService));
            AndroidJavaClass.Register("com.welnodor.unitychat.UnityChatInterface", typeof(UnityChatInterface));
            AndroidJavaClass.Register("com.welnodor.unityrtc.UnityRTCInterface", typeof(UnityRTCInterface));
            AndroidJavaClass.Register("com.example.depushnotifi.Notifier", typeof(Notifier));
            AndroidJavaClass.Register("com.welnodor.androidplugin.PermissionTool", typeof(PermissionTool));
            AndroidJavaClass.Register("com.welnodor.ClipboardTools.Clipboard", typeof(Clipboard));
            AndroidJavaClass.Register("com.welnodor.screenshot.ScreenShot", typeof(ScreenShot));
        }

        public static void Log(string format, params object[] args)
        {
            Debug.Log("[java] " + string.Format(format, args));
        }

        public static void Send(string objectName, string method, string arg)
        {
            Log("UnitySendMessage {0}.{1}({2})", objectName, method, arg);
            if (sPump == null)
            {
                // a new player run: what the last one left undelivered went with it
                lock (sMessages) sMessages.Clear();
                GameObject go = new GameObject("UnitySendMessage");
                Object.DontDestroyOnLoad(go);
                sPump = go.AddComponent<MessagePump>();
            }
            lock (sMessages) sMessages.Enqueue(new[] { objectName, method, arg });
        }

        internal static void Deliver()
        {
            while (true)
            {
                string[] m;
                lock (sMessages)
                {
                    if (sMessages.Count == 0) return;
                    m = sMessages.Dequeue();
                }
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.LogError("UnitySendMessage: no object " + m[0]);
                else target.SendMessage(m[1], m[2]);
            }
        }
    }

    public class MessagePump : MonoBehaviour
    {
        void Update() { Java.Deliver(); }
    }
}
