/*
 * Headphones item that sits on the owner's head bone and blocks dancing: use is refused if the
 * player already wears a pair, otherwise every client attaches it through StartHeadphones.
 * ProcessCommand replaces each DanceCommand with the command it wrapped. ForceFinish removes and
 * destroys the item from the owning client unless a fall caused the finish.
 */
using System.Linq;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI.Game;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
   internal class ProtectiveHeadphones : PlayerItem
   {
      public string HeadBoneName = "joint_Head";
      private Tween destroyingCall;

      public override PlayerItemType Type
      {
         get { return PlayerItemType.ProtectiveHeadphones; }
      }

      public override void InternalUse(PlayerController player)
      {
         // A duplicate pair is destroyed by its view owner instead of stacking.
         if (player.HasItem(PlayerItemType.ProtectiveHeadphones))
         {
            if (photonView.isMine)
            {
               PhotonNetwork.Destroy(gameObject);
            }

            return;
         }

         base.InternalUse(player);
         photonView.RPC("StartHeadphones", PhotonTargets.All, player.photonView.viewID);
      }

      [PunRPC]
      private void StartHeadphones(int ownerId)
      {
         owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();

         // First throws if no transform carries HeadBoneName; the sorting order goes one above the
         // highest head sprite so the headphones draw on top.
         var head = owner.GetComponentsInChildren<Transform>().First(transform1 => transform1.gameObject.name == HeadBoneName);
         var orderInLayer = head.GetComponentsInChildren<SpriteRenderer>()
                                .Max(spriteRenderer => spriteRenderer.sortingOrder);
         // The world rotation saved before reparenting is reused as the local rotation, then
         // turned 90 degrees about local up.
         var rotation = transform.rotation;
         GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + 1;
         transform.SetParent(head, false);
         transform.localPosition = new Vector3(0, 0, 0);
         transform.localRotation = rotation;
         transform.Rotate(Vector3.up, 90, Space.Self);

         owner.AddActiveItemBefore(this, PlayerItemType.DiscoMusic);
         // A player already dancing is switched back to running.
         if (owner.CurrentState.StateType == StateType.DanceState)
         {
            owner.HandleCommand(new RunCommand());
         }
      }

      public void AddTime(float myTime)
      {
      }

      public override void ForceFinish(bool causedByFall)
      {
         if (!this || !gameObject || !owner)
         {
            return;
         }

         if (!photonView.isMine)
         {
            return;
         }

         if (causedByFall)
         {
            return;
         }

         owner.RemoveActiveItem(this);
         PhotonNetwork.Destroy(gameObject);
      }

      public override Command ProcessCommand(Command command)
      {
         if (command is DanceCommand)
         {
            return ((DanceCommand)command).OriginalCommand;
         }

         return command;
      }
   }
}
