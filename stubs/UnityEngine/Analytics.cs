// A stand-in for the Unity engine, written for running this project's scripts off Unity: Analytics, logged and not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
