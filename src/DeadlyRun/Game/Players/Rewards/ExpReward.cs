/*
 * Grants experience through the profile level, tagged with the reward source and the race type,
 * both fixed at construction.
 */
using Analytics;
using static DeadlyRun.Core.Players.Profile;
using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// Reward that gives exp to player.
    /// </summary>
    public class ExpReward : Reward
    {
        private readonly Analytics.CurrencyItemType rewardSource;
        public override RewardType Type { get { return RewardType.Exp; } }
        public override bool HasAmount { get { return true; } }
        public override int Amount { get; protected set; }

        public ExpReward(int amount, Analytics.CurrencyItemType rewardSource, Analytics.RaceType type)
        {
            this.rewardSource = rewardSource;
            Amount = amount;
            RaceType = type;
        }

        public Analytics.RaceType RaceType { get; private set; }

        public override void Get()
        {
            Debug.Log("Getting exp reward...");
            // Amount is passed unchanged, together with the source and race type given to the
            // constructor.
            Level.AddExp(Amount, rewardSource, RaceType);
        }
    }
}
