/*
 * Homing missile synchronized over Photon: the view owner picks the race leader and broadcasts
 * StartMissile, then every client flies it right at the owner's height until it is 20 units past
 * the target, where Reverse sends it back left with a capped turn rate. On the return the owning
 * client may retarget it to a leader ahead of it. Contact reported by the target's own client
 * leads to HitTheTarget, which carries the target to a drop point before End releases them and
 * explodes. A self-targeted missile flies a short arc and ends.
 */
using System;
using System.Collections;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.Utils;
using DeadlyRun.UI.Game;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
   public class MissileWeapon : Weapon, ITargetedWeapon, IDamagingWeapon
   {
      public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => { };
      /// <summary>
      /// Raised on a hit, in End, and on every return-flight frame once the missile is more than
      /// RefWidth left of its target.
      /// </summary>
      public event Action BecameNotDangerous = () => { };
      public event Action BecameVisible = () => { };

      /// <summary>
      /// Degrees per second; at 15 and 60 frames per second the heading turns at most 0.25 degrees
      /// a frame.
      /// </summary>
      [SerializeField]
      private float maxAngleDeltaPerSecond = 15f;

      /// <summary>
      /// targetFound is false when the owner targeted itself; interacted limits contact handling to
      /// one time, and ended limits the explosion to one time.
      /// </summary>
      private bool targetFound, hitted, ended, reversed, interacted;
      private PlayerController targetPlayer;
      private float prevAngle, startY;
      private Vector3 finishPlace, hittedPlace, targetLocalPosition;
      private float flyingSpeed, sign;
      private const float RefWidth = 10f, YAfterReverse = -2f;
      public BoxCollider2D MissileCollider;

      [SerializeField]
      private GameObject boomPrefab;

      [SerializeField]
      private MissileSound sounds;

      public Vector3 Position
      {
         get { return transform.position; }
      }

      /// <summary>
      /// Straight-line estimate, e.g. 30 units away at speed 15 gives 2 seconds; it ignores the
      /// turn cap.
      /// </summary>
      public float ETA
      {
         get { return (transform.position - targetPlayer.position).magnitude / flyingSpeed; }
      }

      public string Name
      {
         get { return "MISSILE"; }
      }

      public override PlayerItemType Type
      {
         get { return PlayerItemType.Missile; }
      }

      /// <summary>
      /// Teleports the missile 20 units ahead of and 2 below the target, mirrored, and enables the
      /// collider so contact registers; ReverseFlight then moves it, since Update skips reversed
      /// missiles.
      /// </summary>
      private void Reverse()
      {
         transform.localScale = new Vector3(-1, 1, 1);
         transform.position = targetPlayer.transform.position + new Vector3(20, YAfterReverse, 0);
         startY = transform.position.y;
         MissileCollider.enabled = true;
         reversed = true;
         sign = -1;
         StartCoroutine(ReverseFlight());
         targetPlayer.WarnPlayer(this);
      }

      /// <summary>
      /// Drop point MissileDistance behind the target and 5 up, never left of the scene's left
      /// edge.
      /// </summary>
      private void FindFinishPlace()
      {
         finishPlace = targetPlayer.transform.position +
                       new Vector3(-owner.Values.Get(PlayerParam.MissileDistance), 5, 0);
         if (finishPlace.x < GameSceneController.Instance.LeftEdgePosition)
         {
            finishPlace.x = GameSceneController.Instance.LeftEdgePosition;
         }
      }

      [PunRPC]
      private void ChangeTarget(int photonViewIdOfTarget)
      {
         // A carried target can no longer be swapped.
         if (hitted)
         {
            return;
         }

         targetPlayer = GetTargetByViewId(photonViewIdOfTarget).GetComponent<PlayerController>();
      }

      /// <summary>
      /// Called via RPC and again from OnDestroy; the ended flag keeps the explosion, network
      /// destroy and event to one time.
      /// </summary>
      [PunRPC]
      private void End()
      {
         PlayerController playerController;
         // Releases any player parented directly to the missile and makes them fall; only the
         // client controlling that player moves them to the missile.
         do
         {
            playerController = GetComponentInChildren<PlayerController>();

            if (playerController != null && playerController && playerController.transform.parent == transform)
            {
               Debug.Log($"!!! Missile puts player on position {finishPlace}");
               playerController.transform.SetParent(null, true);
               targetPlayer.ResetRotationAndScale();
               targetPlayer.SetPhysicsEnabled(true);
               if (targetPlayer.IsControlledLocally)
               {
                  targetPlayer.transform.position = transform.position;
               }

               targetPlayer.HandleCommand(new FallCommand(false));
            }
         } while (playerController != null && playerController);


         if (ended)
         {
            return;
         }

         ended = true;
         Instantiate(boomPrefab, transform.position, Quaternion.identity);

         if (photonView.isMine)
         {
            PhotonNetwork.Destroy(gameObject);
         }

         BecameNotDangerous();
      }

      /// <summary>
      /// Ends at the drop point's x or when the target reaches the finish state.
      /// </summary>
      private bool IsMovingFinished()
      {
         return transform.position.x <= finishPlace.x ||
                targetPlayer && targetPlayer.CurrentState.StateType == StateType.FinishState;
      }

      [UsedImplicitly]
      private void Update()
      {
         // Idle until StartMissile has found a target other than the owner; SelfDestruct animates
         // the other case.
         if (targetPlayer == null || !targetFound)
         {
            return;
         }

         if (transform.position.x >= targetPlayer.transform.position.x + 20 && !reversed)
         {
            if (targetFound)
            {
               Reverse();
            }
            else
            {
               if (targetPlayer)
               {
                  targetPlayer.transform.SetParent(null, true);
               }

               Destroy(gameObject);
            }
         }

         // Outward leg: straight right at the height saved in StartMissile.
         if (!hitted && !reversed)
         {
            transform.position = new Vector3(transform.position.x + flyingSpeed * sign * Time.deltaTime, startY,
               transform.localPosition.z);
         }
      }

      private IEnumerator ReverseFlight()
      {
         var pointMain = transform.position + Vector3.right;
         prevAngle = 180;

         while (!hitted)
         {
            if (photonView.isMine)
            {
               // shotDirection is last frame's movement, as MoveConstrained stores the previous
               // position in pointMain; a leader within about 45 degrees of it (cosine above 0.7)
               // becomes the target on all clients via the server.
               var leader = GameSceneController.Instance.Race.CurrentLeader();
               var shotDirection = transform.position - pointMain;
               var leaderDirection = leader.position - transform.position;
               var dotProduct = Vector3.Dot(shotDirection.normalized, leaderDirection.normalized);

               if (leader != targetPlayer && dotProduct > 0.7f)
               {
                  var viewId = leader.GetComponent<PhotonView>().viewID;
                  photonView.RPC("ChangeTarget", PhotonTargets.AllViaServer, viewId);
               }
            }

            var targetPosition = targetPlayer.transform.position + new Vector3(0, 0.8f);
            MoveConstrained(ref pointMain, ref prevAngle, targetPosition);

            if (transform.position.x < targetPlayer.position.x - RefWidth)
            {
               BecameNotDangerous();
            }

            yield return null;
         }
      }

      /// <summary>
      /// When IsMovingFinished, only the client controlling the target sends End to all.
      /// </summary>
      private IEnumerator FlyWithTarget()
      {
         var pointMain = transform.position + Vector3.right;
         while (true)
         {
            MoveConstrained(ref pointMain, ref prevAngle, finishPlace);
            if (IsMovingFinished())
            {
               if (targetPlayer.IsControlledLocally)
               {
                  photonView.RPC("End", PhotonTargets.All);
               }

               yield break;
            }

            yield return null;
         }
      }

      /// <summary>
      /// Turns toward targetPosition by at most the capped step, then moves flyingSpeed along that
      /// heading; currentAngle carries the heading across frames.
      /// </summary>
      private void MoveConstrained(ref Vector3 prevPosition, ref float currentAngle, Vector3 targetPosition)
      {
         var position = transform.position;
         var vectorToTarget = targetPosition - position;
         var angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

         // Shortest signed turn, e.g. from 170 to -170 it is +20, not -340.
         var deltaAngle = Mathf.DeltaAngle(currentAngle, angle);
         var maxAngleChanges = maxAngleDeltaPerSecond * Time.deltaTime;

         deltaAngle = Mathf.Clamp(deltaAngle, -maxAngleChanges, maxAngleChanges);

         var clampedAngle = currentAngle + deltaAngle;
         if (clampedAngle > 180)
         {
            clampedAngle -= 360;
         }

         if (clampedAngle < -180)
         {
            clampedAngle += 360;
         }

         // Heading scaled to x = -1, so motion is always leftwards: at 170 degrees tan is about
         // -0.176, giving (-1, 0.176), slightly up-left.
         var vector = new Vector3(-1,
            -(Mathf.Tan(Mathf.Deg2Rad * clampedAngle)));
         currentAngle = clampedAngle;

         prevPosition = transform.position;
         // A straight-left heading of 180 means zero rotation.
         transform.rotation = Quaternion.AngleAxis(clampedAngle - 180, Vector3.forward);

         transform.Translate(vector.normalized * flyingSpeed * Time.deltaTime, Space.World);

         // Pins a carried target at the offset recorded in HitTheTarget.
         if (targetPlayer.transform.parent == transform)
         {
            targetPlayer.transform.localPosition = targetLocalPosition;
         }
      }

      private void OnDestroy()
      {
         End();
      }

      private void OnBecameVisible()
      {
         BecameVisible();
      }

      public override void OnHittedWith(PlayerController player)
      {
      }

      public override void InternalUse(PlayerController player)
      {
         base.InternalUse(player);
         LookForTarget();
      }

      /// <summary>
      /// The target is the current race leader, which is the owner itself when the owner leads.
      /// </summary>
      private void LookForTarget()
      {
         if (!photonView.isMine)
         {
            return;
         }

         var leader = GameSceneController.Instance.Race.CurrentLeader();
         var viewIdOfTarget = leader.GetComponent<PhotonView>().viewID;
         var viewIdOfOwner = owner.GetComponent<PhotonView>().viewID;
         photonView.RPC("StartMissile", PhotonTargets.All, viewIdOfTarget, viewIdOfOwner);
      }

      [PunRPC]
      private void StartMissile(int photonViewIdOfTarget, int photonViewIdOfOwner)
      {
         targetPlayer = GetTargetByViewId(photonViewIdOfTarget).GetComponent<PlayerController>();
         owner = GetTargetByViewId(photonViewIdOfOwner).GetComponent<PlayerController>();
         targetFound = owner != targetPlayer;
         sign = 1;
         flyingSpeed = AppConfig.GameConfig.MissileFlyingSpeed;
         // Parenting and then unparenting with the world position kept places the missile at the
         // owner's origin.
         transform.parent = owner.transform;
         transform.localPosition = new Vector3(0, 0, 0);
         transform.SetParent(null, true);
         startY = transform.position.y;
         sounds.Play();

         if (!targetFound)
         {
            SelfDestruct();
         }
      }

      /// <summary>
      /// The arc reaches further with owner speed: at speed 10 the points sit 12 and 15 units
      /// ahead, 1 and 5 up; afterwards the view owner ends it everywhere.
      /// </summary>
      private void SelfDestruct()
      {
         var ownerSpeed = owner.CurrentSpeed.x;
         var path = new[]
         {
            transform.position,
            transform.position + new Vector3(5 + ownerSpeed * 0.7f, 1),
            transform.position + new Vector3(8 + ownerSpeed * 0.7f, 5)
         };
         transform
            .DOPath(path, flyingSpeed, PathType.CatmullRom, PathMode.Sidescroller2D)
            .SetEase(Ease.InSine)
            .SetLookAt(0)
            .SetSpeedBased(true)
            .OnComplete(() =>
            {
               if (photonView.isMine)
               {
                  photonView.RPC("End", PhotonTargets.All);
               }
            });
      }

      /// <summary>
      /// Handles only the first contact with the target on the return flight, decided by the
      /// target's own client: a shield makes the target fall and ends the missile, otherwise the
      /// hit goes through the server, and a finished target just ends it.
      /// </summary>
      public override void OnInteractWithPlayer(PlayerController player)
      {
         if (!reversed || ended || interacted || !targetFound)
         {
            return;
         }

         if (player == targetPlayer)
         {
            interacted = true;
            var notFail = targetPlayer.CurrentState.StateType != StateType.FinishState;
            if (notFail)
            {
               if (targetPlayer.HasShield && targetPlayer.IsControlledLocally)
               {
                  targetPlayer.HandleCommand(new FallCommand(false));
                  photonView.RPC("End", PhotonTargets.All);
               }
               else if (targetPlayer.IsControlledLocally)
               {
                  photonView.RPC("HitTheTarget", PhotonTargets.AllViaServer, targetPlayer.photonView.viewID);
               }
            }
            else
            {
               if (targetPlayer.IsControlledLocally)
               {
                  photonView.RPC("End", PhotonTargets.All);
               }
            }
         }
      }

      [PunRPC]
      private void HitTheTarget(int targetId)
      {
         Debug.Log("HitTheTarget");
         var target = GetTargetByViewId(targetId).GetComponent<PlayerController>();
         // Drops the hit if a retarget already changed targetPlayer on this client.
         if (target != targetPlayer)
         {
            return;
         }

         BecameNotDangerous();
         FindFinishPlace();
         hittedPlace = targetPlayer.transform.position;
         Debug.Log($"!!! Missile start {hittedPlace}, end {finishPlace}");
         // Stops the return loop and Update's movement, and blocks ChangeTarget.
         hitted = true;
         HitPlayer(owner.photonView.viewID, targetPlayer.photonView.viewID, Type);
         targetPlayer.HandleCommand(new DisableCommand());
         // The target rides as a mirrored child; MoveConstrained reapplies its offset.
         targetPlayer.transform.SetParent(transform, true);
         targetPlayer.transform.localScale = new Vector3(-1, 1, 1);
         targetLocalPosition = targetPlayer.transform.localPosition;
         StartCoroutine(FlyWithTarget());
      }


      public override void OnContinuousInteractWithPlayer(PlayerController player)
      {
         OnInteractWithPlayer(player);
      }
   }
}
