/*
 * Receives string messages from native platform plugins and routes them into the game: login
 * results go to the current SDK, and quits, cancels or account switches trigger a relogin.
 * Purchase results and the screenshot image are re-broadcast to the UI under fixed event names,
 * and the device identifiers and IP are stored on PlatformMgr. Each public handler takes the
 * single string argument a native message carries. Login handlers must assign loginParams before
 * calling LoginCallBack, so the parameters are already in place when the SDK continues.
 */
using UnityEngine;
using System;
using Game.Platform;
using Game.UI;
using Game;
using Game.Battles.Objects;

namespace Game.Platform {
    public class SDKCallBack : MonoBehaviour
    {
        public void LoginCallBack(string param)
        {
            Debug.Log ("unity receive anrroid param="+param);
            // The raw string is parsed into key/value pairs first, so that loginParams is set
            // before LoginCallBack runs.
            Singleton<PlatformMgr>.singleton.curSDK.loginParams = GetCallbackData (param);
            Singleton<PlatformMgr>.singleton.curSDK.LoginCallBack ();
        }

        public void QuitCallback(string param)
        {
            Debug.Log ("unity receive anrroid QuitCallback");
            GameMain.singleton.ReLogin ();
        }


        public void AccountSwitchCallBack(string param)
        {
            Debug.Log ("unity receive anrroid AccountSwitchCallBack");
            GameMain.singleton.ReLogin ();
        }

        /// <summary>
        /// Parses "k1=v1|k2=v2" into a dictionary. For example, "token=ab|qid=7" gives {token: ab,
        /// qid: 7}. A pair that does not split into exactly two parts is logged and skipped, so
        /// "a=b=c" or a bare "flag" is dropped. An empty param yields one empty piece, which is
        /// logged, and the result is an empty dictionary. If a key repeats, the later value wins.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> GetCallbackData(string param){
            //"param1=xxx|param2=xxx .."
            string[] datas = param.Split('|');
            System.Collections.Generic.Dictionary<string, string> ret = new  System.Collections.Generic.Dictionary<string, string>();
            foreach(string kv in datas){
                string[] kvs = kv.Split('=');
                if(kvs.Length == 2){
                    ret[kvs[0]] = kvs[1];
                }else{
                    MyLog.LogError.Invoke("GetCallbackData split kv:{0} error!", kvs);
                }
            }

            return ret;
        }

        /// <summary>
        /// JSON shape of the login payload; JsonUtility fills the public fields whose names match
        /// the JSON keys.
        /// </summary>
        private class WelnodorIosUser
        {
            public string        access_token;
            public string        qid;
        }

        public void WelnodorIosLoginCallBack(string param)
        {
            Debug.Log ("unity receive WelnodorIosLoginCallBack");
            WelnodorIosUser user = JsonUtility.FromJson<WelnodorIosUser> (param);
            // Records the login under platform id 1 before the SDK continues with the login.
            WriteLog (1,user.qid);
            // The SDK receives the same "token" key as the other login paths, plus "qid".
            System.Collections.Generic.Dictionary<string, string> datas =  new System.Collections.Generic.Dictionary<string, string> ();
            datas.Add ("token", user.access_token);
            datas.Add ("qid", user.qid);
            MyLog.Log.Invoke("WelnodorIosLoginCallBack qid={0}", user.qid);
            Singleton<PlatformMgr>.singleton.curSDK.loginParams = datas;
            Singleton<PlatformMgr>.singleton.curSDK.LoginCallBack ();
        }

        public void WeChatLoginCallBack(string param)
        {
            Debug.Log ("unity receive WeChatLoginCallBack");

            System.Collections.Generic.Dictionary<string, string> datas =  new System.Collections.Generic.Dictionary<string, string> ();
            // The whole message string is the token; no key/value parsing is applied.
            datas.Add ("token", param);
            // Logs only whether a token arrived, not its value.
            MyLog.Log.Invoke("WeChatLoginCallBack token received:{0}", !string.IsNullOrEmpty(param));
            Singleton<PlatformMgr>.singleton.curSDK.loginParams = datas;
            // Shows client string 60013 as a tip before the SDK login continues.
            Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (60013));
            Singleton<PlatformMgr>.singleton.curSDK.LoginCallBack ();
        }

        public void WeChatLoginCancel(string param)
        {
            Debug.Log ("WeChatLoginCancel");
            GameMain.singleton.ReLogin ();
        }

        public void WeChatLoginDeny(string param)
        {
            Debug.Log ("WeChatLoginDeny");
            GameMain.singleton.ReLogin ();
        }

        public void WeChatNotInstall()
        {
            Debug.Log ("WeChatNotInstall");
            // Shows the replace-style message box with id 45; no relogin is triggered here, unlike
            // cancel and deny.
            Singleton<MessageBoxMgr>.singleton.ShowReplaceMsgBox (45, false);
        }

        public void WeChatShareCallBack(string param)
        {
            Debug.Log ("WeChatShareCallBack");
        }

        public void WeChatShareCancel(string param)
        {
            Debug.Log ("WeChatShareCancel");
        }

        public void WeChatShareFail(string param)
        {
            Debug.Log ("WeChatShareFail");
        }

        /// <summary>
        /// Sends one "sdkcallback" log entry with the platform id, the account and both device
        /// fields taken from GameMain's device info.
        /// </summary>
        public static void WriteLog(int platid, string account)
        {
            System.Collections.Generic.Dictionary<string,object> data = new System.Collections.Generic.Dictionary<string,object> ();
            data.Add ("platformid", platid);
            data.Add ("account", account);
            data.Add ("cusdevices", GameMain.singleton.GetDevice().cusdevices);
            data.Add ("devices", GameMain.singleton.GetDevice().devices);
            Singleton<UnityLogMgr>.singleton.WriteLog ("sdkcallback", data);
        }

        public void WeChatOpenUrlCallBack(string param)
        {
            WeChatShare.ParseLaunch (param);
            Debug.Log ("WeChatOpenUrlCallBack");
        }

        /// <summary>
        /// The purchase results are broadcast under fixed names: "UnSupport", "iapSuccess",
        /// "Cancel" and "Failed". Listeners must subscribe to these exact strings, and only success
        /// uses the "iap" prefix.
        /// </summary>
        public void iapUnSupport(string param)
        {
            Debug.Log ("iapUnSupport");
            Singleton<UIMgr>.singleton.BoradCast ("UnSupport",param);
        }

        public void iapSuccess(string param)
        {
            Debug.Log ("iapSuccess"+param);
            Singleton<UIMgr>.singleton.BoradCast ("iapSuccess",param);
        }

        public void iapCancel(string param)
        {
            Debug.Log ("iapCancel");
            Singleton<UIMgr>.singleton.BoradCast ("Cancel",param);
        }

        public void iapFailed(string param)
        {
            Debug.Log ("iapFailed");
            Singleton<UIMgr>.singleton.BoradCast ("Failed",param);
        }
        
        public void SetIDFA(string v)
        {
            Singleton<PlatformMgr>.singleton.IDFA = v;
            MyLog.Log.Invoke("SetIDFA:{0}", v);
        }
        public void SetIDFV(string v)
        {
            Singleton<PlatformMgr>.singleton.IDFV = v;
            MyLog.Log.Invoke("SetIDFV:{0}", v);
            // SendRYInit runs only after IDFV has been stored, so this setter is what starts that
            // init send.
            Singleton<PlatformMgr>.singleton.SendRYInit();
        }
        public void SetIP(string v)
        {
            Singleton<PlatformMgr>.singleton.Netip = v;
            MyLog.Log.Invoke("SetIOSIP:{0}", v);
            // Logs how many seconds passed between InitStartTime and the arrival of the IP.
            MyLog.Log.Invoke("SetIOSIPTime:{0}", Time.realtimeSinceStartup - ReyunHttpSDK.InitStartTime);
        }
        // the ScreenShot plugin's picture (camera or album), in base64: the head screens upload it
        public void ImageScreenShot(string param)
        {
            // Convert.FromBase64String throws FormatException on malformed input, and that
            // exception is not caught here.
            Singleton<UIMgr>.singleton.BoradCast("ImageScreenShot", Convert.FromBase64String(param));
        }
    }
}
