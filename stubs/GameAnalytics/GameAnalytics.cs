// GameAnalytics stand-in (GameAnalyticsSDK): an analytics service, not reached. A plain stand-in
// that records each event it is given in GameAnalytics.Recorded, so a test can read them.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        /// <summary>One event given to the service: its kind ("Resource", "Design"...) and its values in call order.</summary>
        public sealed class RecordedEvent
        {
            public RecordedEvent(string kind, params object[] values)
            {
                Kind = kind;
                Values = values;
            }

            public string Kind { get; }

            public object[] Values { get; }

            public override string ToString() => $"{Kind}({string.Join(", ", Values)})";
        }

        /// <summary>Every event given, oldest first; a test may clear it.</summary>
        public static readonly List<RecordedEvent> Recorded = new List<RecordedEvent>();

        /// <summary>
        /// Records the event with no checks, unlike GameAnalytics, which sends it to its service
        /// and drops a resource event whose currency or item type was not configured.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Recorded.Add(new RecordedEvent("Resource", flowType, currency, amount, itemType, itemId));

        public static void NewDesignEvent(string eventName, float eventValue)
            => Recorded.Add(new RecordedEvent("Design", eventName, eventValue));

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
            => Recorded.Add(new RecordedEvent("Progression", progressionStatus, progression01));

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
            => Recorded.Add(new RecordedEvent("Progression", progressionStatus, progression01, progression02));

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
            => Recorded.Add(new RecordedEvent("Progression", progressionStatus, progression01, progression02, score));

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
            => Recorded.Add(new RecordedEvent("Business", currency, amount, itemType, itemId, cartType, receipt, signature));

        /// <summary>
        /// Recorded here as an event, unlike GameAnalytics, where it only sets a dimension carried
        /// by later events.
        /// </summary>
        public static void SetCustomDimension01(string customDimension)
            => Recorded.Add(new RecordedEvent("CustomDimension01", customDimension));

        public static void SetCustomDimension02(string customDimension)
            => Recorded.Add(new RecordedEvent("CustomDimension02", customDimension));
    }
}
