/*
 * Networked wings item that shields its owner for the WingsDuration parameter. On the owning
 * client, using it takes one of three paths. If wings are already worn, an RPC resets their
 * remaining time and this new object is destroyed. If DiscoMusic is active without headphones,
 * ProtectiveHeadphones is used instead. Otherwise an RPC to all clients attaches the wings to the
 * owner's spine bone, turns the shield on and starts a countdown. The countdown's end or an
 * absorbed fall removes them, but only the PhotonView's owner carries out removal.
 */
using System.Collections;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI;
using DG.Tweening;
using JetBrains.Annotations;
using Photon;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    public class AngelWings : PlayerItem
    {
        private const string SpineBoneName = "joint_Spine1";
        private const string WINGS_NAME = "AngelWings";

        [SerializeField]
        [EditorAssigned]
        private WearTakeOffSound sound;

        
        public override PlayerItemType Type
        {
            get { return PlayerItemType.AngelWings; }
        }

        /// <summary>
        /// Seconds left, decremented by WaitFinish; UpdateTime overwrites it to renew the wear.
        /// </summary>
        public float timeToPullOff = 0;
        /// <summary>
        /// Set only by StartWings; ForceFinish does nothing while it is null.
        /// </summary>
        private PlayerController wingsOwner;
        
        public override void InternalUse(PlayerController player)
        {
            // The player is sent to RPCs by view id and resolved on each client with
            // GetTargetByViewId.
            int photonOwnerId = player.photonView.viewID;
            if (player.HasItem(PlayerItemType.AngelWings))
            {
                if (photonView.isMine)
                {
                    photonView.RPC("UpdateTime", PhotonTargets.All, photonOwnerId);
                    PhotonNetwork.Destroy(gameObject);
                }
                return;   
            }
            if (player.HasItem(PlayerItemType.DiscoMusic) && !player.HasItem(PlayerItemType.ProtectiveHeadphones))
            {
                player.Use(PlayerItemType.ProtectiveHeadphones);
                if (photonView.isMine)
                {
                    PhotonNetwork.Destroy(gameObject);
                }    
            }
            else
            {
                // Renamed so UpdateTime can later find the worn pair by this name among the
                // owner's children.
                transform.name = WINGS_NAME;
                photonView.RPC("StartWings", PhotonTargets.All, photonOwnerId);    
            }
        }

        [PunRPC]
        private void UpdateTime(int photonViewIdOfOwner)
        {
            owner = GetTargetByViewId(photonViewIdOfOwner).GetComponent<PlayerController>();
            // First throws if no child carries the wings name.
            var wings = owner.GetComponentsInChildren<Transform>().First(transform1 => transform1.gameObject.name == WINGS_NAME).GetComponent<AngelWings>();
            wings.timeToPullOff = owner.Values.Get(PlayerParam.WingsDuration);
        }
        
        [PunRPC]
        private void StartWings(int photonViewIdOfOwner)
        {
            owner = GetTargetByViewId(photonViewIdOfOwner).GetComponent<PlayerController>();
            owner.SetShield(true);
            wingsOwner = owner;

            // First throws if the rig has no bone with this name.
            Transform spine = owner.GetComponentsInChildren<Transform>().First(transform1 => transform1.gameObject.name == SpineBoneName);
            
            Quaternion rotation = transform.rotation;
            // After parenting, the object is snapped onto the bone. Its earlier world rotation is
            // reapplied as a local rotation and then turned 90 degrees about local up.
            transform.SetParent(spine, true);
            transform.localPosition = new Vector3(0f, 0f, 0f);
            transform.localRotation = rotation;
            transform.Rotate(Vector3.up, 90f, Space.Self);
            
            owner.AddActiveItem(this);
            timeToPullOff = owner.Values.Get(PlayerParam.WingsDuration);
            StartCoroutine("WaitFinish");
            sound.PlayWear();
        }

        private IEnumerator WaitFinish()
        {
            // Counts down in 0.1 s steps, so a 3 s duration takes about 30 steps. A value raised
            // by UpdateTime is seen on the next check.
            while (timeToPullOff > 0)
            {
                timeToPullOff -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            ForceFinish(false);
        }

        public override void ForceFinish(bool causedByFall)
        {
            // Unity's overloaded bool checks treat a destroyed component, object or owner as
            // false, so late or repeated calls return here.
            if (!this || !gameObject || !wingsOwner)
                return;
            
            if (!photonView.isMine)
                return;
            
            // Only a fall reports the item use to the owner.
            if (causedByFall)
                wingsOwner.OnItemUse(Type);

            wingsOwner.SetShield(false);
            wingsOwner.RemoveActiveItem(this);
            GetComponent<SpriteRenderer>().enabled = false;
            sound.PlayTakeOff();
            // Hidden at once but network-destroyed after a 2 s delay; the take-off sound starts
            // before that.
            DOVirtual.DelayedCall(2f, () => PhotonNetwork.Destroy(gameObject)); 
        }
        
        
        public override Command ProcessCommand(Command original)
        {
            // The fall is swallowed and replaced by null, or by a RunCommand when the owner is
            // Disabled or hanging. Either way the wings are used up.
            if (original is FallCommand)
            {
                Command command = null;
                
                if (wingsOwner.CurrentState.StateType == StateType.Disabled || 
                    wingsOwner.CurrentState.StateType == StateType.HangState)
                {
                    command = new RunCommand();
                }
                ForceFinish(true);
                return command;
            }

            return original;
        }
    }
}
