/*
 * Abstract base for a login SDK: it holds the platform row, loginParams and loginData, and
 * LoginCallBack raises onLoginCallback so the game can continue once a subclass finishes logging
 * in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Platform
{
    public abstract class IPlatformSDK
    {
        /// <summary>
        /// Handlers receive the SDK instance itself when LoginCallBack runs.
        /// </summary>
        public event Action<IPlatformSDK> onLoginCallback;

        /// <summary>
        /// Filled before LoginCallBack; DrabeViaTool.SaveLoginData replaces it with account and
        /// token entries.
        /// </summary>
        public Dictionary<string, string> loginParams { get; set; }

        public LoginData_V1 loginData { get; protected set; }

        public virtual bool HasAccount()
        {
            // True only when loginData exists and its account is non-empty.
            if (loginData != null)
                return !string.IsNullOrEmpty(loginData.account);

            return false;
        }

        public virtual void OnGameLogin(LoginData_V1 _data)
        {
            // A null argument leaves earlier login data in place.
            if (_data == null)
                return;

            loginData = _data;
        }
        public virtual void ClearFastLogin()
        {
            loginData = null;
            // Clears in-memory data first, then has GameMain drop the saved last platform;
            // PlatDrabeVia also removes its stored token.
            GameMain.singleton.ClearLastLoginPlat();
        }
        public virtual void SdkInit(Platform_TableItem plat)
        {
            platform = plat;
        }

        /// <summary>
        /// Set only by SdkInit, so overrides must call base.SdkInit or it stays null.
        /// </summary>
        public Platform_TableItem platform { get; protected set; }

        public abstract void SdkLogin();



        /// <summary>
        /// 是否安装微信客户端
        /// </summary>
        /// <returns></returns>
        public abstract bool IsWechatInstalled();

        /// <summary>
        /// 切换账号
        /// </summary>
        public abstract void ChangeAccount();

        public abstract void OnEvent(string _e, string p1);

        public virtual void LoginCallBack()
        {
            MyLog.Log("sdk login callback ");
            if (onLoginCallback != null)
            {
                MyLog.Log("sdk login callback invoke");
                onLoginCallback(this);
            }
        }
    }
}
