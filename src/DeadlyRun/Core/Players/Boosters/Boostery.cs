using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Rewards;

namespace DeadlyRun.Core.Players.Boosters
{
    /// <summary>
    /// The boosters of the game and the level each one unlocks at.
    /// </summary>
    public class Boostery
    {
        private readonly Dictionary<BoosterType, int> unlockLevels = new Dictionary<BoosterType, int>
        {
            [BoosterType.Speed] = 1,
            [BoosterType.Acceleration] = 1,
            [BoosterType.Jump] = 2,
            [BoosterType.Cooldown] = 3
        };

        public BoosterType[] GetAvailableBoosters(int level)
        {
            return unlockLevels.Where(pair => pair.Value <= level).Select(pair => pair.Key).ToArray();
        }

        /// <summary>
        /// The localisation key of the booster's name.
        /// </summary>
        public string GetBoosterName(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.Acceleration: return "Boost";
                case BoosterType.Cooldown: return "Cooldown";
                case BoosterType.Jump: return "Jump";
                default: return "Speed";
            }
        }

        /// <summary>
        /// A level that unlocks boosters gives some of each to try; other levels give none (null).
        /// </summary>
        public IEnumerable<Reward> GetRewardForLevelUp(int level)
        {
            var unlocked = unlockLevels.Where(pair => pair.Value == level).ToList();
            if (!unlocked.Any())
                return null;
            return unlocked.Select(pair => (Reward) new BoosterReward(pair.Key, GameValues.FreePerk(level))).ToList();
        }
    }
}
