/*
 * Fully restores the player's energy and records the chest as the source. The reward has no
 * amount, so Amount stays at its default of 0.
 */
using Analytics;
using static DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.Game.Players.Rewards
{
    public class RefillEnergyReward : Reward
    {
        public override RewardType Type => RewardType.EnergyRefill;
        public override bool HasAmount => false;
        public override int Amount { get; protected set; }

        public override void Get()
        {
            Core.Players.Profile.Energy.FullRestore(EnergySource.Chest, true);
        }
    }
}
