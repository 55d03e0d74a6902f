/*
 * Adds an amount of one currency to the profile wallet, passing along the analytics source it was
 * created with.
 */
using System;
using Analytics;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Players.Wallet;
using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    public class CurrencyReward : Reward
    {
        private readonly Analytics.CurrencyItemType source;
        private readonly CurrencyType type;
        /// <summary>
        /// Casts the currency enum straight to RewardType, so each CurrencyType must share its
        /// number with the matching RewardType member for the base View to pick the right icon.
        /// </summary>
        public override RewardType Type => (RewardType)type;
        public override bool HasAmount => true;
        public override int Amount { get; protected set; }

        public CurrencyReward(CurrencyType currencyType, int amount, Analytics.CurrencyItemType source)
        {
            type = currencyType;
            this.source = source;
            Amount = amount;
        }

        public override void Get()
        {
            Debug.Log("Getting coins reward...");
            DeadlyRun.Core.Players.Profile.Wallet.AddCurrency(type, Amount, source, "");
        }
    }
}
