/*
 * Adds keys to the inventory; the parameterless constructor gives one key.
 */
using static DeadlyRun.Core.Players.Profile;
using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    public class KeyReward : Reward
    {
        public override RewardType Type => RewardType.Key;
        public override int Amount { get; protected set; }
        /// <summary>
        /// A single key is shown without a count; any other amount reports one.
        /// </summary>
        public override bool HasAmount => Amount != 1;

        public override void Get()
        {
            Inventory.Keys += Amount;
        }

        public KeyReward(int amount)
        {
            Amount = amount;
        }

        public KeyReward() : this(1)
        {
            
        }
    }
}
