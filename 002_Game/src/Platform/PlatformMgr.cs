/*
 * Owns the login SDK chosen on the SDK screen and makes the chat and video objects of the device
 * the client runs on. Init builds the SDK for a row of the platform table, lets the caller
 * subscribe to its login callback, and then starts the SDK's login. Reyun attribution runs only on
 * the phone builds; on the desktop GetReyun stays null and the SendRY calls do nothing.
 */
using System;
using UnityEngine;

namespace Game.Platform
{
    public class PlatformMgr : Singleton<PlatformMgr>
    {
        IPlatformSDK mCurSDK;
        ReyunHttpSDK mReyun;

        public IPlatformSDK curSDK { get { return mCurSDK; } }

        public ReyunHttpSDK GetReyun { get { return mReyun; } }

        /// <summary>
        /// The client's network address as the login server sees it (or as iOS reports it).
        /// </summary>
        public string Netip { get; set; }

        public string IDFA { get; set; }

        public string IDFV { get; set; }

        static bool isPhone
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// ready runs after the SDK is set up and before its login starts, because some SDKs
        /// (desktop, DrabeVia fast login) report the login before SdkLogin returns.
        /// </summary>
        public void Init(int id, Action ready)
        {
            Platform_TableItem plat = TableMgr.singleton.platform.GetItemByID(id);
            if (plat == null)
            {
                MyLog.LogError("PlatformMgr.Init not find platform id={0}", id);
                return;
            }
            IPlatformSDK sdk = CreateSDK(id);
            if (sdk == null)
            {
                MyLog.LogError("PlatformMgr.Init no sdk for platform id={0}", id);
                return;
            }
            MyLog.Log("PlatformMgr.Init platform id={0},sdk:{1}", id, sdk.GetType().Name);
            mCurSDK = sdk;
            sdk.SdkInit(plat);
            if (ready != null)
                ready();
            sdk.SdkLogin();
        }

        static IPlatformSDK CreateSDK(int id)
        {
            switch ((PlatformId)id)
            {
                case PlatformId.DE:
                    return new PlatDesktop();
                case PlatformId.Welnodor:
                    return new PlatWelnodorAndroid();
                case PlatformId.Hujiao:
                    return new PlatDrabeVia();
                case PlatformId.WeChat:
                    return new PlatWeChatAndroid();
                case PlatformId.QQ:
                    return new PlatYYBAndroid();
            }
            return null;
        }

        public IChat CreateChat()
        {
            if (Application.platform == RuntimePlatform.Android)
                return new Android.Chat();
            return new IOS.Chat();
        }

        /// <summary>
        /// Returns null when the device's video engine does not start.
        /// </summary>
        public IVideo CreateVideo()
        {
            IVideo video;
            if (Application.platform == RuntimePlatform.Android)
                video = new Android.Video();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                video = new IOS.Video();
            else
                video = new Desktop.Video();
            if (!video.Create())
            {
                MyLog.LogError("CreateVideo {0} create fail", video.GetType().FullName);
                return null;
            }
            return video;
        }

        public void InitReyun()
        {
            if (isPhone && mReyun == null)
                mReyun = new ReyunHttpSDK();
        }

        public void SendRYInit()
        {
            if (mReyun != null)
                mReyun.CheckSendInit();
        }

        public void SendRYRegister(string account)
        {
            if (mReyun != null)
                mReyun.Register(account);
        }

        public void SendRYPayment(string order, string type, string currency, string amount)
        {
            if (mReyun != null)
                mReyun.Payment(order, type, currency, amount);
        }

        public string GetIP()
        {
            return Netip ?? string.Empty;
        }
    }
}
