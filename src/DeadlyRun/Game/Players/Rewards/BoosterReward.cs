/*
 * Gives the player a number of boosters of one type. The type and count are fixed at construction,
 * Get adds them to the inventory chest, and the view is a fresh copy of that booster's view from
 * Icons.
 */
using DeadlyRun.Core.Players.Boosters;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.UI.Components.Views;
using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    public class BoosterReward : Reward
    {
        public override RewardType Type => RewardType.Perks;
        
        public override int Amount { get; protected set; }
        public override bool HasAmount => true;
        public BoosterType BoosterType { get; private set; }

        public override GameObject View => Icons.GetBoosterView(BoosterType).gameObject;

        public BoosterReward(BoosterType boosterType, int amount)
        {
            Amount = amount;
            BoosterType = boosterType;
        }

        public override void Get()
        {
            Inventory.Chest.AddBooster(BoosterType, Amount);
        }
    }
}
