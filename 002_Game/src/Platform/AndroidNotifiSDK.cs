/*
 * Android INotifiSDK that schedules and clears local notifications through static methods on a
 * Java notifier class, resolved lazily and cached. Add turns an absolute fire time into a delay in
 * seconds from now. Clear removes shown and pending notifications. Every Java exception is caught
 * and logged, never rethrown.
 */
using UnityEngine;
using System;

namespace Game.Platform
{
    public class AndroidNotifiSDK : INotifiSDK
    {
        /// <summary>
        /// Cached after a successful lookup; a null result is looked up again on the next access.
        /// </summary>
        AndroidJavaClass notifier;

        public AndroidJavaClass Notifier
        {
            get {
                if (null != notifier)
                    return notifier;
                notifier = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.example.depushnotifi.Notifier");
                return notifier;
            }
        }
        public bool Add(string alterBody, DateTime fireDate)
        {
            AndroidJavaClass jc = Notifier;
            if (null != jc)
            {
                try
                {
                    // The delay is truncated to whole seconds: a fire date 90.7 s ahead is sent as
                    // 90, and a past date gives a negative value. The activity, delay and text are
                    // passed in that order.
                    if (jc.CallStatic<bool>("registerLocalNotification", Singleton<AndroidMgr>.singleton.GetUnityPlayer(),
                        (long)(fireDate - System.DateTime.Now).TotalSeconds, alterBody))
                    {
                        Debug.Log("Add local notification, fire date: " + fireDate + ".msg:" + alterBody);
                    }
                    else
                    {
                        Debug.Log("Add local notification error. msg:"+ alterBody);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("NotifiSDKInfo.Add error!" + e);
                }
            }
            // Returns true whatever the Java call reported; success or failure shows only in the
            // log.
            return true;
        }

        private void ClearLocalNotifications()
        {
            AndroidJavaClass jc = Notifier;
            try
            {
                if (null != jc)
                {
                    jc.CallStatic("clearLocalNotifications", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                }
            }
            catch (Exception e)
            {
                Debug.Log("NotifiSDKInfo.ClearLocalNotifications error!"+e);
            }
        }
        private void CancelAllLocalNotifications()
        {
            AndroidJavaClass jc = Notifier;
            try
            {
                if (null != jc)
                {
                    jc.CallStatic("cancelAllLocalNotifications", Singleton<AndroidMgr>.singleton.GetUnityPlayer());
                }
            }
            catch (Exception e)
            {
                Debug.Log("NotifiSDKInfo.CancelAllLocalNotifications error!" + e);
            }
        }

        /// <summary>
        /// Clears first, then cancels. Each step has its own try, so an exception in the first does
        /// not skip the second.
        /// </summary>
        public void Clear()
        {
            ClearLocalNotifications();
            CancelAllLocalNotifications();
        }
    }
}
