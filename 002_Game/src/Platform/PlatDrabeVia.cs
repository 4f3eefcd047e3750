/*
 * Login SDK built on DrabeViaTool: SdkLogin first tries a silent fast login with the saved token
 * and userid, and ChangeAccount clears them and skips straight to the interactive window. A
 * loading overlay is held in autoLoginHandle while the request runs and is closed on every exit.
 * Success goes through SaveLoginData, which fills loginParams and raises the login callback;
 * failures and exceptions fall through to the login window.
 */
using System;
using UnityEngine;
using Game.UI;

namespace Game.Platform
{
    public class PlatDrabeVia : IPlatformSDK
    {
        public PlatDrabeVia()
        {
            
        }
        /// <summary>
        /// Null when no overlay is shown; Login opens one only if none exists.
        /// </summary>
        LoadHandel autoLoginHandle;
        public override void SdkInit(Platform_TableItem plat)
        {
            base.SdkInit(plat);
        }
        public override void ChangeAccount()
        {
            Singleton<DrabeViaTool>.singleton.ClearLoginSaveData();
            // Passing false skips the saved-token branch, which just-cleared data would fail
            // anyway.
            Login(false);
        }
        void CloseLoading()
        {
            if (autoLoginHandle != null)
                autoLoginHandle.Close();

            autoLoginHandle = null;
        }
        public override void SdkLogin()
        {
            Login(true);
        }

        public override void ClearFastLogin()
        {
            base.ClearFastLogin();
            Singleton<DrabeViaTool>.singleton.ClearLoginSaveData();
        }

        private void Login(bool isFastLogin)
        {
            MyLog.Log("drabevia plat sdk login");
            string userid = string.Empty;
            string token = string.Empty;
            string errorCode = string.Empty;
            string error = string.Empty;
            if (autoLoginHandle == null)
            {
                autoLoginHandle = Singleton<LoadingUIMgr>.singleton.Open();
            }
            try
            {
                // GetLastToken runs only for a fast login; a missing pair or failed reply falls
                // through to the login window.
                if (isFastLogin && Singleton<DrabeViaTool>.singleton.GetLastToken(ref token, ref userid))
                {
                    DrabeViaUser user = Singleton<DrabeViaTool>.singleton.FastLogin(token, userid, ref errorCode, ref error);
                    if (user != null && string.IsNullOrEmpty(errorCode))
                    {
                        Singleton<DrabeViaTool>.singleton.SaveLoginData(user.token, user.uid);
                        CloseLoading();
                        return;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Exceptions, such as a bad configured url inside FastLogin, are logged and
                // treated as a failed fast login.
                MyLog.LogError("AutoLogin error={0}", e.Message);
            }
            CloseLoading();
            UIMgr.singleton.Open("HuJiaoPwdLogin");
        }

        public override void OnEvent(string _e, string p1)
        {
        }

        public override bool IsWechatInstalled()
        {
            return false;
        }
    }
}
