/*
 * Install and payment attribution (Reyun/TrackingIO) of the mobile builds. The install event
 * needs the device ids and the network address, which arrive separately, so CheckSendInit sends
 * it once everything is known and only once per run. Events go out through the client's
 * analytics log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Platform
{
    public class ReyunHttpSDK
    {
        /// <summary>
        /// Time since start-up when the SDK was created; the iOS callbacks log their delay
        /// against it.
        /// </summary>
        public static float InitStartTime;

        bool mInitSent;

        public ReyunHttpSDK()
        {
            InitStartTime = Time.realtimeSinceStartup;
        }

        Dictionary<string, object> MakeEvent()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("deviceid", SystemInfo.deviceUniqueIdentifier);
            data.Add("idfa", PlatformMgr.singleton.IDFA);
            data.Add("idfv", PlatformMgr.singleton.IDFV);
            data.Add("ip", PlatformMgr.singleton.GetIP());
            return data;
        }

        public void CheckSendInit()
        {
            if (mInitSent || string.IsNullOrEmpty(PlatformMgr.singleton.Netip))
                return;
            if (Application.platform == RuntimePlatform.IPhonePlayer && string.IsNullOrEmpty(PlatformMgr.singleton.IDFV))
                return;
            mInitSent = true;
            UnityLogMgr.singleton.WriteLog("reyun_install", MakeEvent());
        }

        public void LoginCallBack()
        {
            Dictionary<string, object> data = MakeEvent();
            if (Player.Me != null)
                data.Add("account", Player.Me.baseInfo.account);
            UnityLogMgr.singleton.WriteLog("reyun_login", data);
        }

        public void Register(string account)
        {
            Dictionary<string, object> data = MakeEvent();
            data.Add("account", account);
            UnityLogMgr.singleton.WriteLog("reyun_register", data);
        }

        public void Payment(string order, string type, string currency, string amount)
        {
            Dictionary<string, object> data = MakeEvent();
            data.Add("order", order);
            data.Add("paymenttype", type);
            data.Add("currency", currency);
            data.Add("amount", amount);
            UnityLogMgr.singleton.WriteLog("reyun_payment", data);
        }
    }
}
