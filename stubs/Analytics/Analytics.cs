// Stand-in for Unity Analytics' UnityEngine.Analytics.Analytics and AnalyticsResult (the analytics service is not
// here): CustomEvent keeps each event in Sent (a stand-in addition a test can read or clear) and prints it, then
// answers Ok as the real one does once it has queued the event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>(eventData);
            Sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
