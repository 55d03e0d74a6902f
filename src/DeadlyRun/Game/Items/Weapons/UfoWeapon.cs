using System;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    /// <summary>
    /// A flying saucer that comes down over the runner furthest ahead of its owner, lifts it up
    /// hanging under it for UfoDuration and then drops it. Wings or immortality on the target turn
    /// the catch into a fall that they absorb.
    /// </summary>
    public class UfoWeapon : Weapon, ITargetedWeapon
    {
        /// <summary>
        /// Arguments are owner view id, target view id and item type.
        /// </summary>
        public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => { };
        public event Action BecameNotDangerous = () => { };
        public event Action BecameVisible = () => { };

        /// <summary>
        /// The saucer appears this high above the target, comes down to HangHeight over it, and
        /// lifts the caught runner by LiftHeight.
        /// </summary>
        private const float AppearHeight = 6f, HangHeight = 2f, LiftHeight = 3f, ArrivalTime = 1f;

        [SerializeField, EditorAssigned]
        private UfoSound sound;

        private PlayerController targetPlayer;
        private bool caught, released;

        public override PlayerItemType Type => PlayerItemType.Ufo;

        public Vector3 Position => transform.position;

        public override void InternalUse(PlayerController player)
        {
            base.InternalUse(player);
            var target = FindTarget();
            if (target == null)
            {
                PhotonNetwork.Destroy(gameObject);
                return;
            }

            photonView.RPC("StartUfo", PhotonTargets.All, target.photonView.viewID, player.photonView.viewID);
        }

        /// <summary>
        /// The rival furthest ahead that is still racing.
        /// </summary>
        private PlayerController FindTarget()
        {
            return FindObjectsOfType<PlayerController>()
                .Where(player => player != owner && player.CurrentState.StateType != StateType.FinishState)
                .OrderByDescending(player => player.position.x)
                .FirstOrDefault();
        }

        [PunRPC]
        [UsedImplicitly]
        private void StartUfo(int targetId, int ownerId)
        {
            targetPlayer = GetTargetByViewId(targetId).GetComponent<PlayerController>();
            owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();
            targetPlayer.WarnPlayer(this);
            sound.PlayStart();

            transform.position = targetPlayer.position + Vector3.up * AppearHeight;
            transform.DOMove(targetPlayer.position + Vector3.up * HangHeight, ArrivalTime)
                .OnComplete(() =>
                {
                    BecameVisible();
                    if (targetPlayer.IsControlledLocally)
                        photonView.RPC("Catch", PhotonTargets.AllViaServer);
                });
        }

        [PunRPC]
        [UsedImplicitly]
        private void Catch()
        {
            if (caught)
                return;

            caught = true;
            BecameNotDangerous();
            if (targetPlayer.HasShield || targetPlayer.HasImmortality
                || targetPlayer.CurrentState.StateType == StateType.FinishState)
            {
                targetPlayer.HandleCommand(new FallCommand(false));
                FlyAway();
                return;
            }

            sound.PlayCatch();
            HitPlayer(owner.photonView.viewID, targetPlayer.photonView.viewID, Type);
            targetPlayer.TrySetCurrentState(PlayerState.Create(StateType.HangState));
            targetPlayer.transform.SetParent(transform, true);
            transform.DOMove(transform.position + Vector3.up * LiftHeight, ArrivalTime);
            DOVirtual.DelayedCall(owner.Values.Get(PlayerParam.UfoDuration), () =>
            {
                if (targetPlayer.IsControlledLocally)
                    photonView.RPC("Release", PhotonTargets.All);
            });
        }

        /// <summary>
        /// Drops the runner where the saucer holds it; the fall ends the hang.
        /// </summary>
        [PunRPC]
        [UsedImplicitly]
        private void Release()
        {
            if (released)
                return;

            released = true;
            if (targetPlayer && targetPlayer.transform.parent == transform)
            {
                targetPlayer.transform.SetParent(null, true);
                targetPlayer.ResetRotationAndScale();
                targetPlayer.HandleCommand(new FallCommand(false));
            }
            FlyAway();
        }

        private void FlyAway()
        {
            sound.PlayAway();
            transform.DOMove(transform.position + Vector3.up * AppearHeight, ArrivalTime)
                .OnComplete(() =>
                {
                    if (photonView.isMine)
                        PhotonNetwork.Destroy(gameObject);
                });
        }

        private void OnDestroy()
        {
            // A runner still hanging when the saucer goes is let down, so it never leaves with it.
            if (caught && !released)
                Release();
        }

        public override void OnHittedWith(PlayerController player)
        {
        }

        public override void OnInteractWithPlayer(PlayerController player)
        {
        }
    }
}
