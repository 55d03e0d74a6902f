/*
 * Proximity mine synchronized over Photon: on use, every client hovers it 1 unit above the owner
 * while the view owner searches for ground along a fixed down-right ray and then broadcasts the
 * landing point. Once it has landed, contact by any player other than the owner makes the view
 * owner broadcast Activate. After a short delay each client's Explode knocks down every player in
 * the owner's LandMineRadius and removes its local copy.
 */
using System;
using System.Collections;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
   public class ProximityMine : Weapon, IDamagingWeapon
   {
      private BoxCollider2D cachedCollider;

      [SerializeField, EditorAssigned]
      private GameObject ExplosionPrefab;

      [SerializeField, EditorAssigned]
      private Animator animator;

      public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => { };

      public override PlayerItemType Type
      {
         get { return PlayerItemType.ProximityMine; }
      }

      private bool isOnGround;

      private Vector2 endPoint;
      private bool activated;

      public override void InternalUse(PlayerController player)
      {
         base.InternalUse(player);
         photonView.RPC("StartMine", PhotonTargets.All, player.photonView.viewID);
      }

      [PunRPC]
      public void StartMine(int ownerId)
      {
         owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();
         transform.position = owner.transform.position + new Vector3(0, 1);
         photonView = GetComponent<PhotonView>();

         StartCoroutine(FollowOwner());

         if (photonView.isMine)
         {
            StartCoroutine(Throw());
         }
      }

      private bool movingToGround;


      /// <summary>
      /// Stops following once MoveToGround sets movingToGround.
      /// </summary>
      private IEnumerator FollowOwner()
      {
         while (!movingToGround)
         {
            transform.position = owner.transform.position + new Vector3(0, 1);
            yield return null;
         }
      }

      private IEnumerator Throw()
      {
         // Retried every frame until a hit is found, each time from the mine's current position.
         var dir = new Vector2(2, -3);
         foreach (var _ in Enumerable.Range(0, int.MaxValue))
         {
            var hit = Physics2D.Raycast(transform.position, dir, 1000, 1 << LayerMask.NameToLayer("platform"));
            // Accepts surfaces whose normal does not point left: a floor with normal (0, 1) gives
            // 0 and passes, while a left-facing wall with (-1, 0) gives 1 and is skipped; the mine
            // lands 0.1 above the hit.
            if (hit && Vector2.Dot(hit.normal, Vector2.left) < 0.01f)
            {
               endPoint = hit.point + Vector2.up * 0.1f;
               break;
            }

            yield return null;
         }

         if (photonView.isMine)
         {
            photonView.RPC("MoveToGround", PhotonTargets.All, endPoint);
         }
      }

      [PunRPC]
      private void MoveToGround(Vector2 endPosition)
      {
         // Ends FollowOwner; the linear 0.4 second tween enables triggering only on arrival.
         movingToGround = true;
         endPoint = endPosition;
         transform
            .DOMove(endPosition, 0.4f, false)
            .SetEase(Ease.Linear)
            .OnComplete(() => isOnGround = true);
      }

      public override void OnHittedWith(PlayerController player)
      {
      }

      public override void OnInteractWithPlayer(PlayerController player)
      {
         // The owner never triggers its own mine, and only the view owner sends Activate.
         if (player == owner)
         {
            return;
         }

         if (!isOnGround)
         {
            return;
         }
         if (photonView.isMine)
         {
            photonView.RPC("Activate", PhotonTargets.All);
         }
      }

      [PunRPC]
      private void Activate()
      {
         // Repeated contact while the delay runs does nothing.
         if (activated)
         {
            return;
         }

         activated = true;
         if (animator)
         {
            animator.SetTrigger("Activate");
         }

         BeforeExplodeDelay = 0.2f;
         DOVirtual.DelayedCall(BeforeExplodeDelay, Explode);
         Debug.Log("BEEP!");
      }

      private void Explode()
      {
         // The owner is not excluded here; each collider with a PlayerController is made to fall,
         // prepared for the hit and reported through HitPlayer.
         var hits = Physics2D.OverlapCircleAll(transform.position, owner.Values.Get(PlayerParam.LandMineRadius));
         foreach (var playerController in hits
             .Select(d => d.GetComponent<PlayerController>())
             .Where(controller => controller != null)
             )
         {
            playerController.HandleCommand(new FallCommand(false));
            playerController.PrepareForHit(this);
            HitPlayer(owner.photonView.viewID, playerController.photonView.viewID, PlayerItemType.ProximityMine);
         }
         
         if (ExplosionPrefab)
         {
            Instantiate(ExplosionPrefab, transform.position, Quaternion.identity);
         }
         Destroy(gameObject);
      }

      private float BeforeExplodeDelay = 0.2f;
   }
}
