// A stand-in for the local-notification SDK (com.example.depushnotifi.Notifier), not the real one: it keeps the scheduled
// notifications in a list and logs what it was asked; nothing is shown.
using System;
using System.Collections.Generic;

namespace AndroidSdk
{
    public class Notifier
    {
        public static readonly List<KeyValuePair<DateTime, string>> scheduled = new List<KeyValuePair<DateTime, string>>();

        public static bool registerLocalNotification(object activity, long secondsFromNow, string body)
        {
            Java.Log("notifier register in {0}s: {1}", secondsFromNow, body);
            if (secondsFromNow <= 0) return false;
            scheduled.Add(new KeyValuePair<DateTime, string>(DateTime.Now.AddSeconds(secondsFromNow), body));
            return true;
        }

        public static void clearLocalNotifications(object activity)
        {
            Java.Log("notifier clearLocalNotifications");
            scheduled.RemoveAll(n => n.Key <= DateTime.Now);
        }

        public static void cancelAllLocalNotifications(object activity)
        {
            Java.Log("notifier cancelAllLocalNotifications");
            scheduled.Clear();
        }
    }
}
