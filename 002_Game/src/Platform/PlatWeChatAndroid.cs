/*
 * Android IPlatformSDK that logs in and shares through a Java WeChat login interface. SdkInit and
 * the static WeChatShare both set up the login class and its instance lazily. Both are held in
 * static fields, so whichever runs first does the setup for the other. SdkLogin and
 * IsWechatInstalled use only the stored instance and do nothing, or report false, until that setup
 * has worked. A fast-login flag is kept in PlayerPrefs.
 */
using UnityEngine;
using System;
using Game;
using Game.UI;

namespace Game.Platform
{
    public class PlatWeChatAndroid : IPlatformSDK
    {
        public SysType sysType
        {
            get { return SysType.Android; }
        }

        /// <summary>
        /// Static so that the static WeChatShare and every instance share one initialised Java
        /// login object.
        /// </summary>
        private static AndroidJavaClass loginInterface = null;
        private static AndroidJavaObject loginInstance = null;
        /// <summary>
        /// Same PlayerPrefs key as the QQ platform class uses, so both read and write one flag.
        /// </summary>
        private const string FASTLOGIN = "androidfastlogin";

        private static MessgeBoxRequest.MessageBoxHandle iw;
        public override void ClearFastLogin()
        {
            base.ClearFastLogin();
            // Storing 0 makes CanFastLogin return false until the key is deleted or changed.
            PlayerPrefs.SetInt(FASTLOGIN, 0);
        }

        private bool CanFastLogin()
        {
            // No key gives true, a stored 0 gives false, and any other stored value gives true.
            if (PlayerPrefs.HasKey(FASTLOGIN))
            {
                int fl = PlayerPrefs.GetInt(FASTLOGIN);
                return fl != 0;
            }
            return true;
        }

        public override void SdkInit(Platform_TableItem plat)
        {
            base.SdkInit(plat);
            Debug.LogFormat("PlatAndroidBase SdkInit start");
            try
            {
                // initSDK runs only when the class lookup is needed. If the lookup returns null,
                // the field stays null and the null SafeCall is skipped; the next call tries
                // again.
                if (loginInterface == null)
                {
                    loginInterface = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unitylogin.UnityLoginInterface");

                    AndroidJavaObject curActivity = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
                    // The SDK is initialised with the application context, not with the activity
                    // itself.
                    AndroidJavaObject context = curActivity.Call<AndroidJavaObject>("getApplication");

                    AndroidMgr.SafeCall(loginInterface, "initSDK", context);
                }
                // getInstance is retried on its own, so a later call can still fill it after the
                // class has been set up.
                if(null == loginInstance)
                {
                    loginInstance = AndroidMgr.SafeCall<AndroidJavaObject>(null, loginInterface, "getInstance");
                }

                Debug.LogFormat("PlatAndroidBase SdkInit end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkInit error!{0}", e);
            }
        }
        public override void ChangeAccount()
        {
            Debug.LogFormat("PlatAndroidBase ChangeAccount start");

            try
            {
                Debug.LogFormat("PlatAndroidBase ChangeAccount end");
            }
            catch (Exception e)
            {
                MyLog.LogError("ChangeAccount error!{0}", e);
            }
        }
        public override void SdkLogin()
        {
            Debug.LogFormat("PlatAndroidBase SdkLogin start");
            try
            {
                // With no instance, login is skipped silently apart from the log lines.
                if (null != loginInstance)
                {
                    AndroidMgr.SafeCall(loginInstance, "weChatLogin");
                }

                Debug.LogFormat("PlatAndroidBase SdkLogin end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkLogin error!{0}", e);
                // On an exception, a simple message box is shown; message 46 is passed with false.
                MessgeBoxRequest req = Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(46,false);
                if (req != null)
                {
                    // The handler ignores which event fired, so any response to the box restarts
                    // login through GameMain.
                    req.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _event)
                    {
                        GameMain.singleton.ReLogin();
                    };
                }
            }
        }

		public override bool IsWechatInstalled()
		{
			MyLog.Log("IsWechatInstalled");
            // Returns false when loginInstance is null or the Java call throws.
            return AndroidMgr.SafeCall(false, loginInstance, "isInstalledWeChat");
		}

        public static bool IsWechatInstalledLxy()
        {
            // Fetches its own instance without initSDK and without touching the static fields.
            AndroidJavaClass cls = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unitylogin.UnityLoginInterface");
            AndroidJavaObject loginInstance = AndroidMgr.SafeCall<AndroidJavaObject>(null, cls, "getInstance");
            if (null != loginInstance)
            {
                return AndroidMgr.SafeCall(false, loginInstance, "isInstalledWeChat");
            }
            return false;
        }

        public static void WeChatShare(string url, string title, string desc, int scene, byte[] image, int imgLength)
        {
            try
            {
                if (loginInterface == null)
                {
                    loginInterface = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unitylogin.UnityLoginInterface");

                    AndroidJavaObject curActivity = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
                    AndroidJavaObject context = curActivity.Call<AndroidJavaObject>("getApplication");

                    AndroidMgr.SafeCall(loginInterface, "initSDK", context);
                }
                if (null == loginInstance)
                {
                    loginInstance = AndroidMgr.SafeCall<AndroidJavaObject>(null, loginInterface, "getInstance");
                }


                if (null != loginInstance)
                {
                    AndroidJavaClass mCls = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unityshare.UnityShareInterface");
                    // Called directly rather than through SafeCall. If the share class is not
                    // found, mCls is null and this throws, which the outer catch logs.
                    AndroidJavaObject mInstance = mCls.CallStatic<AndroidJavaObject>("getInstance");

                    // Passes the image bytes together with their length; the result is discarded.
                    AndroidMgr.SafeCall(false, mInstance, "weChatShare", url, title, desc, scene, image, imgLength);


                }

                

                Debug.LogFormat("PlatAndroidBase Share end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkShare error!{0}", e);
            }
        }

        public override void OnEvent(string _e, string p1)
        {
            Debug.LogFormat("PlatAndroidBase OnEvent");
            // Only logs; the event name and parameter appear only if the log in the catch runs.
            try
            {
                Debug.LogFormat("PlatAndroidBase OnEvent End");
            }
            catch (Exception e)
            {
                MyLog.LogError("sdk OnEvent error!e:{0},p1:{1},error!{2}", _e, p1, e);
            }
        }
    }
}
