/*
 * Local notifications of the phone builds, through the device's notification SDK. Start re-arms
 * them when the client goes to the background or quits: the device's queue is cleared and, while
 * the player keeps push switched on, the client's notifications are registered again.
 */
using System;
using System.Collections.Generic;

namespace Game.Platform
{
    public class NotifiSDKMgr : Singleton<NotifiSDKMgr>
    {
        INotifiSDK mSDK;

        /// <summary>
        /// Text and fire time of each local notification the client registers.
        /// </summary>
        public List<KeyValuePair<string, DateTime>> notifications = new List<KeyValuePair<string, DateTime>>();

        public INotifiSDK GetNotifiSDK
        {
            get
            {
                if (mSDK == null)
                    mSDK = new AndroidNotifiSDK();
                return mSDK;
            }
        }

        public void Start()
        {
            INotifiSDK sdk = GetNotifiSDK;
            sdk.Clear();
            if (GameMain.singleton == null || !GameMain.singleton.pushOpen)
                return;
            DateTime now = DateTime.Now;
            foreach (var note in notifications)
            {
                if (note.Value > now)
                    sdk.Add(note.Key, note.Value);
            }
        }
    }
}
