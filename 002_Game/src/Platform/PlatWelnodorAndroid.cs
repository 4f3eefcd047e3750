/*
 * 360 (Welnodor) login of the Android build (platform 1), through AndroidMgr's com.fenvitor360.UnitySDK.
 * The SDK answers the login through SDKCallBack.LoginCallBack ("token=..|qid=..") and an account
 * switch through SDKCallBack.AccountSwitchCallBack.
 */
using UnityEngine;
using System;

namespace Game.Platform
{
    public class PlatWelnodorAndroid : IPlatformSDK
    {
        public override void SdkInit(Platform_TableItem plat)
        {
            base.SdkInit(plat);
            Debug.LogFormat("PlatWelnodorAndroid SdkInit start");
            try
            {
                AndroidMgr.SafeCall(Singleton<AndroidMgr>.singleton.sdk, "init", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                Debug.LogFormat("PlatWelnodorAndroid SdkInit end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkInit error!{0}", e);
            }
        }

        public override void SdkLogin()
        {
            Debug.LogFormat("PlatWelnodorAndroid SdkLogin start");
            try
            {
                AndroidMgr.SafeCall(Singleton<AndroidMgr>.singleton.sdk, "login", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                Debug.LogFormat("PlatWelnodorAndroid SdkLogin end");
            }
            catch (Exception e)
            {
                MyLog.LogError("SdkLogin error!{0}", e);
            }
        }

        public override void ChangeAccount()
        {
            Debug.LogFormat("PlatWelnodorAndroid ChangeAccount start");
            try
            {
                AndroidMgr.SafeCall(Singleton<AndroidMgr>.singleton.sdk, "switchAccount", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
            }
            catch (Exception e)
            {
                MyLog.LogError("ChangeAccount error!{0}", e);
            }
        }

        public override void OnEvent(string _e, string p1)
        {
            Debug.LogFormat("PlatWelnodorAndroid OnEvent {0} {1}", _e, p1);
        }

        public override bool IsWechatInstalled()
        {
            return false;
        }
    }
}
