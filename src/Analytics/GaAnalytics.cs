/*
 * Instance wrapper around GameAnalytics: two methods record sink and source resource events using
 * enum names for the currency and item type, and CustomEvent joins three strings into one design
 * event id carrying a float value.
 */
using DeadlyRun.Game.Players.Store;
using DeadlyRun.Game.Players.Wallet;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Analytics
{
    public class GaAnalytics
    {
        public void ResourcesSink(CurrencyType currency, int amount, ResourcesItemType itemType, string id)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, itemType.ToString(), id);
        }

        public void ResourcesSource(CurrencyType currency, int amount, ResourcesItemType itemType, string id)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, itemType.ToString(), id);
        }

        public void CustomEvent(string type, string subtype, string outcome, float value)
        {
            // The parts are joined with colons, so "race", "map1" and "win" give the id
            // "race:map1:win".
            GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", type, subtype, outcome), value);
        }
    }
}
