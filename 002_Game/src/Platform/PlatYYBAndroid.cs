/*
 * Android IPlatformSDK that logs in through QQ by calling static methods of a Java SDK service
 * class with the current activity. SdkInit does only the base initialisation. Changing account
 * logs the user out and then starts a new QQ login. The fast-login flag shares its PlayerPrefs key
 * with the WeChat platform class.
 */
using UnityEngine;
using System;
using Game;
namespace Game.Platform
{
    public class PlatYYBAndroid : IPlatformSDK
    {
        public SysType sysType
        {
            get { return SysType.Android; }
        }

        /// <summary>
        /// Same key as in the WeChat class, so ClearFastLogin in either affects both.
        /// </summary>
        private const string FASTLOGIN = "androidfastlogin";
        public bool isQQ = true;

        public override void ClearFastLogin()
        {
            base.ClearFastLogin();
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
                 // Built directly, so a missing class throws into the catch below. Logout must
                 // come before loginQQ so the new login starts from a signed-out state.
                 AndroidJavaClass jo = new AndroidJavaClass("com.welnodor.sdk.SdkService");
                 AndroidMgr.SafeCall(jo, "letUserLogout",Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                 AndroidMgr.SafeCall(jo,"loginQQ",Singleton<AndroidMgr>.singleton.GetUnityPlayer());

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
                bool fastLogin = CanFastLogin();
                // Deleting the key removes any 0 left by ClearFastLogin, so the next CanFastLogin
                // returns true.
                PlayerPrefs.DeleteKey(FASTLOGIN);
                AndroidJavaClass jo = new AndroidJavaClass("com.welnodor.sdk.SdkService");
                AndroidMgr.SafeCall(jo, "loginQQ", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                Debug.LogFormat("PlatAndroidBase SdkLogin end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkLogin error!{0}", e);
            }
        }
        public override void OnEvent(string _e, string p1)
        {
            Debug.LogFormat("PlatAndroidBase OnEvent");
            try
            {

                Debug.LogFormat("PlatAndroidBase OnEvent End");
            }
            catch (Exception e)
            {
                MyLog.LogError("sdk OnEvent error!e:{0},p1:{1},error!{2}", _e, p1, e);
            }
        }

        /// <summary>
        /// Always false on this platform.
        /// </summary>
        public override bool IsWechatInstalled()
        {
            return false;
        }
    }
}
