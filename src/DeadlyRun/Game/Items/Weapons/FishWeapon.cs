/*
 * Launches a spinning fish from its owner toward one chosen player and plays out the hit. The
 * owning client picks a target and sends StartFish by RPC to all clients, and each client then
 * runs the same homing flight locally. While flying, the fish reports nearby and passed states
 * through events and sounds. Contact with a non-owner knocks that player down, raises HitPlayer,
 * and sends the fish off screen along a tweened path. Only the owning client destroys the
 * networked object, either when no target exists or when the exit tween ends.
 */
using System;
using System.Collections;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    public class FishWeapon : Weapon, ITargetedWeapon, IDamagingWeapon
    {
        private const float Speed = 10;
        public Vector3 Position => transform.position;

        /// <summary>
        /// Uses only the constant Speed, without the owner's speed that ThrowUpdate adds, so it
        /// gives a longer time than the flight actually takes.
        /// </summary>
        public float ETA => (transform.position - followTarget.position).magnitude / Speed;

        public string Name => "FISH";

        public override PlayerItemType Type => PlayerItemType.Fish;

        /// <summary>
        /// Every event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<int, int, PlayerItemType> HitPlayer = (a, b, c) => {};
        public event Action BecameNotDangerous = () => {};
        public event Action BecameVisible = () => {};

        private Transform followTarget;
        private Transform throwFrom;
        private Vector3 from;
        private const float FollowCoefficient = 10;
        private bool isFlyingBack;

        [SerializeField] FishSound sound;
        [SerializeField] private GameObject SplashPrefab;

        public override void InternalUse(PlayerController player)
        {
            base.InternalUse(player);

            LookForTarget();
        }

        private void LookForTarget()
        {
            // Only the client that owns the photon view picks the target; the others wait for the
            // StartFish RPC.
            if (!photonView.isMine)
                return;
            var players = FindObjectsOfType<PlayerController>();
            var transforms = new Transform[players.Length];
            for (int i = 0; i < players.Length; i++)
            {
                transforms[i] = players[i].transform;
            }
            var target = FindClosestTarget(transforms);
            if (target == null)
            {
                PhotonNetwork.Destroy(gameObject);
                return;
            }
            var photonViewOfTarget = target.GetComponent<PhotonView>()?.viewID;
            photonView.RPC("StartFish", PhotonTargets.All, photonViewOfTarget, owner.photonView.viewID);
        }

        [PunRPC]
        void StartFish(int photonViewIdOfTarget, int photonViewOfOwner)
        {
            // Owner and target are resolved from view ids on every client, so all clients fly the
            // fish between the same two players.
            owner = GetTargetByViewId(photonViewOfOwner).GetComponent<PlayerController>();
            throwFrom = owner.transform; 
            // The fish starts at a fixed offset up and to the right of the thrower, and that point
            // stays the fixed start of every lerp in ThrowUpdate.
            from = throwFrom.position + new Vector3(0.5f, 1.2f);
            var target = GetTargetByViewId(photonViewIdOfTarget).GetComponent<PlayerController>();
            followTarget = target.HeadTransform;
            transform.position = from;
            if (followTarget == null)
            {
                if (photonView.isMine) 
                {
                    PhotonNetwork.Destroy(gameObject);
                }
            }
            else
            {
                StartCoroutine(ThrowUpdate());
                target.WarnPlayer(this);
            }
            // The start sound plays even when the fish is about to be destroyed for lack of a head
            // transform.
            sound.PlayStart();
        }

        /// <summary>
        /// Prefers the nearest player ahead: the one with the smallest x that is still greater than
        /// the owner's x and is not in FinishState. If there is none, it takes the nearest player
        /// behind, the one with the largest x below the owner's x. The owner is never chosen
        /// because both comparisons are strict.
        /// </summary>
        private Transform FindClosestTarget(Transform[] transforms)
        {
            Transform minTransform = null;
            for (var i = 0; i < transforms.Length; i++)
            {
                var playerTransform = transforms[i];
                if (playerTransform.position.x > owner.transform.position.x &&
                    (minTransform == null || playerTransform.position.x < minTransform.position.x) && !playerTransform.GetComponent<PlayerController>().CurrentState.StateType.Equals(DeadlyRun.Game.Players.States.StateType.FinishState)) {
                    minTransform = playerTransform;
                }
            }
            if (minTransform == null) {
                for (var i = 0; i < transforms.Length; i++)
                {
                    var playerTransform = transforms[i];
                    if (playerTransform.position.x < owner.transform.position.x &&
                        (minTransform == null || playerTransform.position.x > minTransform.position.x))
                        minTransform = playerTransform;
                }
            }
            return minTransform;
        }

        private IEnumerator ThrowUpdate()
        {
            var t = transform;
            // A target to the left flips the meaning of "passed" in CheckDistanceToTarget.
            if (followTarget.position.x < owner.transform.position.x)
                isFlyingBack = true;
            // The speed is fixed at launch from the owner's current horizontal speed. For example,
            // 10 plus an owner speed of 8 gives 18 units per second.
            var moveSpeed = Speed + owner.CurrentHorizontalSpeed;
            var currentMovingTime = 0.0f;
            // The total time is recomputed after every frame from the target's current position,
            // so the fish homes in on a moving head. A start-to-target distance of 18 at speed 18
            // gives 1 s. If the target moves to a distance of 27, the total becomes 1.5 s and the
            // lerp fraction drops to match.
            var totalMovingTime = Vector3.Distance(from, followTarget.position) / moveSpeed;
            do
            {
                currentMovingTime += Time.deltaTime;
                var lerpValue = currentMovingTime / totalMovingTime;
                t.position = new Vector3(Mathf.Lerp(from.x, followTarget.position.x, lerpValue),
                    Mathf.Lerp(from.y, followTarget.position.y, lerpValue), 0f);
                t.Rotate(0f, 0f, 1000f * Time.deltaTime);
                CheckDistanceToTarget();
                yield return null;
                totalMovingTime = Vector3.Distance(from, followTarget.position) / moveSpeed;
            } while (currentMovingTime <= totalMovingTime);
        }

        private void CheckDistanceToTarget()
        {
            var t = transform;
            // Runs every frame, so the incoming sound is requested on each frame while the fish is
            // within 2 units.
            if ((t.position - followTarget.position).magnitude < 2)
            {
                sound.PlayIncoming();
            }
            // When thrown forward, this fires once the fish's x passes the target's x. The XOR
            // reverses the test for a backward throw, so passing to the left counts. It keeps
            // firing on every later frame.
            if ((t.position.x > followTarget.position.x) ^ isFlyingBack)
            {
                BecameNotDangerous();
            }
        }

        public override void OnHittedWith(PlayerController player)
        {
            if (owner != player)
            {
                player.HandleCommand(new FallCommand(false));
            }
        }

        public override void OnInteractWithPlayer(PlayerController player)
        {
            if (owner != player)
            {
                BecameNotDangerous();
                // Stopping the homing coroutine and disabling the collider make sure the fish hits
                // only once before its exit tween takes over.
                StopAllCoroutines();
                GetComponent<Collider2D>().enabled = false;
                var splash = Instantiate(SplashPrefab, followTarget.position, Quaternion.identity);
                // The exit path goes 20 units sideways in the throw direction and 20 units down,
                // moving at 7 units per second because the tween is speed based. It loops a
                // 360-degree spin every half second until EndFish runs.
                var targetPosition = new Vector3((isFlyingBack ? -1 : 1) * 20, -20, 0);
                var path = new[]
                {
                    transform.position,
                    transform.position + targetPosition
                };
                transform.DOPath(path, 7, PathType.CatmullRom, PathMode.Sidescroller2D).SetSpeedBased().OnComplete(EndFish);
                transform.DORotate(transform.localRotation.eulerAngles + new Vector3(0f, 0f, 360), 0.5f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                player.HandleCommand(new FallCommand(false));
                HitPlayer(owner.photonView.viewID, player.photonView.viewID, Type);
            }
        }

        private void EndFish()
        {
            if (photonView.isMine)
                PhotonNetwork.Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Signals that the fish is no longer dangerous even if it is destroyed in mid-flight.
            BecameNotDangerous();
        }
    }
}
