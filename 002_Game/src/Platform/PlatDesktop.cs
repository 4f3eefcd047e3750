/*
 * Login SDK of the desktop build (platform 0). There is no native SDK to ask: the account is the
 * one stored in PlayerPrefs under "account", or else the device's own equipment id, and the token
 * is empty. SdkLogin reports it straight back through LoginCallBack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Platform
{
    public class PlatDesktop : IPlatformSDK
    {
        const string ACCOUNT = "account";

        public override void SdkLogin()
        {
            string account = PlayerPrefs.GetString(ACCOUNT);
            if (string.IsNullOrEmpty(account))
                account = GameMain.singleton.GetEquipmentId();
            MyLog.Log("desktop plat sdk login account:{0}", account);
            loginParams = new Dictionary<string, string>();
            loginParams["account"] = account;
            loginParams["token"] = string.Empty;
            LoginCallBack();
        }

        public override bool IsWechatInstalled()
        {
            return false;
        }

        public override void ChangeAccount()
        {
            SdkLogin();
        }

        public override void OnEvent(string _e, string p1)
        {
        }
    }
}
