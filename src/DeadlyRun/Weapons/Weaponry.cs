using System.Collections.Generic;
using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.Weapons
{
    /// <summary>
    /// Every weapon a player can own, in the order they unlock, and the number of weapon slots a
    /// level gives.
    /// </summary>
    public class Weaponry
    {
        public List<PlayerItemType> Weapons { get; } = new List<PlayerItemType>
        {
            PlayerItemType.Fish,
            PlayerItemType.AngelWings,
            PlayerItemType.Lego,
            PlayerItemType.Tobasco,
            PlayerItemType.ProximityMine,
            PlayerItemType.Missile,
            PlayerItemType.Ufo,
            PlayerItemType.DiscoBall
        };

        /// <summary>
        /// Two slots to start with, a third from level 3 and a fourth from level 6.
        /// </summary>
        public int GetAvailableSlots(int level)
        {
            if (level >= 6)
                return 4;
            return level >= 3 ? 3 : 2;
        }
    }
}
