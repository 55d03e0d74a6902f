using System;
using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.Game.Items.Weapons
{
    public interface IDamagingWeapon
    {
        /// <summary>
        /// Killer's view id, victim's view id, and the weapon that hit.
        /// </summary>
        event Action<int, int, PlayerItemType> HitPlayer;
    }
}
