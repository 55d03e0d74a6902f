/*
 * Applies the tobasco flame effect to players struck by the flame particles. A particle collision
 * finds the struck player and calls HitBy. OnHittedWith burns, trips and prepares for a hit any
 * player who is not the owner and not immortal. It then raises HitPlayer with both view IDs and
 * records the player in ignoredPlayers, a set the TobascoWeapon parent assigns, so each player is
 * hit at most once per use.
 */
namespace DeadlyRun.Game.Items.Weapons
{
    using System;
    using System.Collections.Generic;
    using DeadlyRun.Configs;
    using DeadlyRun.Game.Players;
    using DeadlyRun.Game.Players.Commands;
    using DeadlyRun.Game.Items.PlayerItems;
    using DeadlyRun.UI.Game.Items;

    using JetBrains.Annotations;

    using UnityEngine;

    public class TobascoFlameParticle : Weapon, IDamagingWeapon
    {
        #region Private Fields

        [SerializeField]
        private GameObject flamePrefab;

        /// <summary>
        /// TobascoWeapon assigns this set and also holds it; a player already in it is skipped by
        /// both the collision path and the hit path.
        /// </summary>
        public HashSet<PlayerController> ignoredPlayers;

        #endregion

        #region Public Events

        public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => { };

        #endregion

        #region Public Properties

        public override PlayerItemType Type
        {
            get { return PlayerItemType.Tobasco; }
        }

        public string Name { get { return "TOBASCO"; } }

        #endregion

        #region Public Methods

        public override void OnHittedWith(PlayerController player)
        {
            if (this.ignoredPlayers.Contains(player)) return;

            if (player != this.owner)
            {
                // Immortal players return before being added to the set, so they can still be hit
                // once their immortality ends.
                if (player.HasImmortality)
                {
                    return;
                }

                player.AddVisualEffect(this.flamePrefab);
                player.HandleCommand(new FallCommand(false));
                player.PrepareForHit(this);
                this.HitPlayer(this.owner.photonView.viewID, player.photonView.viewID, this.Type);
                this.ignoredPlayers.Add(player);
            }
        }

        public override void OnInteractWithPlayer(PlayerController player)
        {
        }

        #endregion

        #region Private Methods

        [UsedImplicitly]
        private void OnParticleCollision(GameObject otherObject)
        {
            var player = otherObject.GetComponent<PlayerColliderRoleContainer>().PlayerHandler.playerController;
            if(this.ignoredPlayers.Contains(player)) return;

            player.HitBy(this);
        }

        #endregion
    }
}
