/*
 * Base for usable player items. Use fetches the PhotonView if needed and runs InternalUse when
 * there is no view or this client owns it; otherwise it destroys the object. Subclasses override
 * InternalUse, ForceFinish and ProcessCommand, whose default passes commands through unchanged.
 */
using System.Linq;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using Photon;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    public abstract class PlayerItem : Photon.MonoBehaviour, IPlayerItem
    {
        protected PhotonView photonView;
        public PlayerController owner;
        public abstract PlayerItemType Type { get; }
        
        public virtual void ForceFinish(bool causedByFall)
        { }
        
        public void Use(PlayerController playerController)
        {
            // Use can run before Start has cached the view, so it is looked up here too.
            if (photonView == null)
            {
                photonView = GetComponent<PhotonView>();
            }
            
            // Items with no PhotonView, such as ImmortalModifier, always take this branch.
            if (!photonView || photonView.isMine)
            {
                InternalUse(playerController);   
            }
            else
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }

        public virtual Command ProcessCommand(Command original)
        {
            return original;
        }

        protected virtual void Start()
        {
            photonView = GetComponent<PhotonView>();
        }

        public virtual void InternalUse(PlayerController player)
        {
            owner = player;
        }

        /// <summary>
        /// Scans every PlayerController on each call and returns null when none has the id.
        /// </summary>
        protected Transform GetTargetByViewId(int id)
        {
            PlayerController[] players = FindObjectsOfType<PlayerController>();

            return players.FirstOrDefault(controller => controller.GetComponent<PhotonView>().viewID == id)?.transform;
        }
    }
}
