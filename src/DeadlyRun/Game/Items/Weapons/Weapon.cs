/*
 * Base for player items that act on players: subclasses must handle being hit with and plain
 * interaction, while continuous interaction defaults to doing nothing.
 */
namespace DeadlyRun.Game.Items.Weapons
{
    using DeadlyRun.Game.Players;
    using DeadlyRun.Game.Items.PlayerItems;

    using UnityEngine;

    public abstract class Weapon : PlayerItem
    {
        #region Public Methods

        public abstract void OnHittedWith(PlayerController player);

        public abstract void OnInteractWithPlayer(PlayerController player);

        public virtual void OnContinuousInteractWithPlayer(PlayerController player)
        {
        }

        #endregion
    }
}
