/*
 * Analytics of the client: each WriteLog is one named event with its fields, sent to Unity
 * Analytics and written to the client log.
 */
using System.Collections.Generic;
using System.Text;
using Game;
using UnityEngine.Analytics;

public class UnityLogMgr : Singleton<UnityLogMgr>
{
    public void WriteLog(string eventName, Dictionary<string, object> data)
    {
        StringBuilder builder = new StringBuilder();
        if (data != null)
        {
            foreach (var pair in data)
            {
                if (builder.Length > 0)
                    builder.Append(",");
                builder.AppendFormat("{0}={1}", pair.Key, pair.Value);
            }
        }
        MyLog.Log("event {0}:{1}", eventName, builder);
        Analytics.CustomEvent(eventName, data);
    }
}
