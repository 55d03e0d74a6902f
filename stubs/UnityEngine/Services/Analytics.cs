// Unity Analytics stand-in (UnityEngine.Analytics): an analytics service, not reached. A plain
// stand-in that records each custom event it is given in Analytics.Recorded, so a test can read
// them, and answers Ok.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        TooManyRequests
    }

    public static class Analytics
    {
        /// <summary>Every custom event given (name and a copy of its parameters), oldest first; a test may clear it.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Recorded =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Recorded.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));
            return AnalyticsResult.Ok;
        }
    }
}
