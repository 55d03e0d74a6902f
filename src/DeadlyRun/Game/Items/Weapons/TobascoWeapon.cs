/*
 * Runs a timed tobasco flame attack from the user's mouth. InternalUse sends the StartTobasco RPC
 * to every client. Each client attaches the object to the owner, shares its ignoredPlayers set
 * with the child flame particle and starts two coroutines: one swings the weapon back and forth,
 * and the other waits out the player's TobascoDuration. The active flag, cleared by ForceFinish,
 * stops both coroutines early. After a short tail the item is removed from the owner, and the
 * client that owns the view destroys the networked object.
 */
namespace DeadlyRun.Game.Items.Weapons
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using DeadlyRun.Configs;
    using DeadlyRun.Game.Players;
    using DeadlyRun.Game.Players.Commands;
    using DeadlyRun.Game.Items.PlayerItems;

    using JetBrains.Annotations;

    using UnityEngine;

    using Object = System.Object;

    public class TobascoWeapon : Weapon, IDamagingWeapon
    {
        #region Private Fields

        /// <summary>
        /// Loop condition of both coroutines; setting it to false ends the swing and the flame wait
        /// before the duration runs out.
        /// </summary>
        private bool active;

        private readonly HashSet<PlayerController> ignoredPlayers = new HashSet<PlayerController>();

        [SerializeField]
        private Vector3 MouthPosition;
        
        [SerializeField]
        private TobascoSound sound;

        private const float PLUME_TIME = 0.5f;

        #endregion

        #region Public Events

        public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => { };

        #endregion

        #region Public Properties

        public override PlayerItemType Type
        {
            get { return PlayerItemType.Tobasco; }
        }

        #endregion

        #region Unity Lifecycle

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();

            transform.rotation = Quaternion.identity;
            // The user goes into the set shared with the flame particle, so their own flames skip
            // them.
            this.ignoredPlayers.Add(this.owner);
        }

        #endregion

        #region Public Methods

        public override void InternalUse(PlayerController player)
        {
            base.InternalUse(player);
            photonView.RPC("StartTobasco", PhotonTargets.All, player.photonView.viewID);
        }

        #region RPC

        [PunRPC]
        private void StartTobasco(int ownerId)
        {
            // The RPC carries only the integer view ID, so each client resolves the owner from it
            // locally.
            this.owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();

            this.active = true;
            this.StartCoroutine(this.HeadRotation(this.owner));
            this.StartCoroutine(this.FlamesCoroutine(this.owner));

            this.owner.AddActiveItem(this);

            transform.parent = this.owner.transform;
            transform.localPosition = MouthPosition;

            TobascoFlameParticle fp = this.GetComponentInChildren<TobascoFlameParticle>();
            fp.owner = this.owner;
            fp.ignoredPlayers = this.ignoredPlayers;
            fp.InternalUse(this.owner);

            this.sound.PlayStart();
        }

        #endregion

        public override void OnHittedWith(PlayerController player)
        {
        }

        public override void OnInteractWithPlayer(PlayerController player)
        {
        }

        public override void ForceFinish(bool causedByFall)
        {
            base.ForceFinish(false);
            this.active = false;
            owner.RemoveActiveItem(this);
        }

        #endregion

        #region Private Methods

        private IEnumerator HeadRotation(PlayerController player)
        {
            var t = Time.time;
            var distance = 0f;
            var sign = 1;

            while (Time.time - t < player.Values.Get(PlayerParam.TobascoDuration) && this.active)
            {
                distance += AppConfig.GameConfig.TobascoRotationSpeed * sign;

                // Resetting to identity before Rotate makes distance an absolute angle about the z
                // axis rather than adding to the previous frame's rotation.
                this.GetComponent<Transform>().rotation = Quaternion.identity;
                this.GetComponent<Transform>().Rotate(Vector3.forward, distance);
                // Reverses direction at the spread limit. With speed 2 and spread 30, the angle
                // runs 0, 2, … 30, then 28 down to -30, then back up. When the speed does not
                // divide the spread evenly, the angle can pass the limit by up to one step.
                if (Mathf.Abs(distance) >= AppConfig.GameConfig.TobascoSpreadAngle)
                {
                    sign *= -1;
                }

                yield return new WaitForFixedUpdate();
            }
        }

        private IEnumerator FlamesCoroutine(PlayerController player)
        {
            var t = Time.time + player.Values.Get(PlayerParam.TobascoDuration);
            var startPlumeTime = Time.time;
            float plumeInterval = 0.2f;

            while (t > Time.time && this.active)
            {
                if (startPlumeTime + plumeInterval <= Time.time)
                {
                    yield return null;
                }
                else
                {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(0.5f); //ждём последние частицы потушить

            player.RemoveActiveItem(this);
            // Only the client that owns the photon view destroys the networked object; every other
            // client only removes the active item.
            if (this.photonView.isMine)
            {
                PhotonNetwork.Destroy(this.gameObject);
            }
        }
              
        #endregion
    }
}
