/*
 * Declares an empty UnityAnalytics class in the Analytics namespace; it has no members and sends
 * no events.
 */
using UnityEngine;
using UnityEngine.Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Core.Players;
using IAnalyticsResult = UnityEngine.Analytics.AnalyticsResult;
using GameAnalyticsSDK;
using UnityEngine.Purchasing;
using DeadlyRun.Game.Players.Store;


namespace Analytics
{
    public class UnityAnalytics
    {
    }
}
