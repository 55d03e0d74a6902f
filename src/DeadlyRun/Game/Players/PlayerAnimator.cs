/*
 * Drives a player's Unity Animator and effects and keeps animation triggers in step across clients
 * over Photon. Public actions such as Fall, Jump and Finish become trigger set or reset requests,
 * which only the owning client sends, as buffered RPCs to all players, so players who join later
 * replay them. When the locally controlled player's stomach reports a speed grade, the grade is
 * broadcast, then tweens the animator's run-speed float and adds or removes a trail object.
 * Sorting order and blinking work on a renderer array that InitOrder fills, so InitOrder has to
 * run before UpdateBlinking.
 */
using System;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeadlyRun.Game.Players
{
    public class PlayerAnimator : Photon.MonoBehaviour
    {
        protected const string IdleAnimationTrigger = "idle";
        protected const float IdleBreathAnimationId = 0f;
        protected const string PrepareAnimationTrigger = "prepare";
        protected const string PrepareAnimationTypeVarName = "idleType";
        protected const string RunSpeed = "runSpeed";
        protected const int PrepareAnimationsCount = 6;

        public const string RunAnimationTrigger = "run";
        public const string JumpAnimationTrigger = "jump";
        public const string DanceAnimationTrigger = "dance";
        public const string JumpFinishAnimationTrigger = "jumpFinish";
        public const string FallAnimationTrigger = "fall";
        public const string StandUpAnimationTrigger = "standUp";
        public const string EatAnimationTrigger = "eat";
        public const string ThrowBackAnimationTrigger = "throw_back";
        public const string FinishAnimationTrigger = "finish";
        public const string FinishAnimationTypeVarName = "placeOnFinish";
        public const int WinAnimationsCount = 3;
        public const int LoseAnimationsCount = 3;
        public const string WinAnimationTypeVarName = "finishWinType";
        public const string LoseAnimationTypeVarName = "finishLoseType";
        public const string DanceTypeVarName = "danceType";
        private Animator animator;
        public PlayerSounds Sounds;
        /// <summary>
        /// Last run-speed value written to the animator, so that each new tween starts from it.
        /// </summary>
        private float currentRunSpeed;
        protected SpriteRenderer[] renderers;
        /// <summary>
        /// The running speed tween, which is killed before a new one starts so two tweens never
        /// write the float at once.
        /// </summary>
        private Tweener speedTweener;

        [SerializeField] private Transform trailParent;
        [SerializeField] private GameObject trailPrefab;
        private Transform currentTrail;

        public Animator Animator
        {
            // Finds the first Animator among the children on first use and caches it.
            get { return animator ?? (animator = GetComponentInChildren<Animator>()); }
            private set { animator = value; }
        }

        private void Start()
        {
            var player = GetComponent<PlayerController>();
            if (player.IsControlledLocally)
            {
                player.Stomach.FoodEaten += OnSpeedGradeChanged;
            }
        }

        private void OnSpeedGradeChanged(int grade)
        {
            // Sends the grade to all clients over RPC and also applies it directly here.
            photonView.RPC("ChangeSpeedGrade", PhotonTargets.All, grade);
            ChangeSpeedGrade(grade);
        }

        [PunRPC]
        private void ChangeSpeedGrade(int grade)
        {
            // Reduces the grade to three levels: 0 stays 0, 1 and 2 become 1, and anything else,
            // negatives included, becomes 2. The tween target is level/2, so grade 2 gives level 1
            // and eases toward 0.5 over half a second.
            switch (grade)
            {
                case 0:
                    grade = 0;
                    break;
                case 1:
                case 2:
                    grade = 1;
                    break;
                default:
                    grade = 2;
                    break;
            }

            DG.Tweening.TweenExtensions.Kill(speedTweener, false);
            speedTweener = DOVirtual.Float(currentRunSpeed, grade/2f, 0.5f, OnSpeedUpdate);

            if (grade > 0 && !currentTrail)
            {
                var obj = Instantiate(trailPrefab, Vector3.zero, Quaternion.identity);
                currentTrail = obj.transform;
                currentTrail.parent = trailParent;
                currentTrail.localPosition = Vector3.zero;
            }

            // On grade 0 the trail is detached, so it stops following the player, and is destroyed
            // two seconds later.
            if (grade == 0 && currentTrail)
            {
                currentTrail.SetParent(null);
                Destroy(currentTrail.gameObject, 2);
                currentTrail = null;
            }
        }

        private void OnSpeedChanged(Vector3 vector3)
        {
            // Maps the x speed onto 0..1 between the basic speed and 1.4 times it, and InverseLerp
            // clamps the result. With a basic speed of 10, an x of 12 gives 0.5.
            var min = RunTimeConfig.Instance.GetBasic(PlayerParam.Speed);
            var max = min*1.4f;
            var number = Mathf.InverseLerp(min, max, vector3.x);
            DG.Tweening.TweenExtensions.Kill(speedTweener, false);
            speedTweener = DOVirtual.Float(currentRunSpeed, number, 0.5f, OnSpeedUpdate);
        }

        private void OnSpeedUpdate(float value)
        {
            // Checks the backing field rather than the lazy property, so nothing is written and
            // currentRunSpeed is not updated until an animator has been cached.
            if (!animator) return;

            animator.SetFloat(RunSpeed, value);
            currentRunSpeed = value;
        }

        private void SetTrigger(string name)
        {
            // Only the owner sends the RPC. The buffered target also applies it on this client and
            // replays it for players who join later.
            if (!photonView.isMine) return;
            photonView.RPC("SetTriggerRemote", PhotonTargets.AllBuffered, name);
        }

        private void ResetTrigger(string name)
        {
            if (!photonView.isMine) return;
            photonView.RPC("ResetTriggerRemote", PhotonTargets.AllBuffered, name);
        }

        [PunRPC]
        private void ResetTriggerRemote(string name)
        {
            Animator.ResetTrigger(name);
        }

        [PunRPC]
        private void SetTriggerRemote(string name)
        {
            Animator.SetTrigger(name);
            if (name == DanceAnimationTrigger)
            {
                // Each receiving client rolls its own random dance, 0 to 3 mapped to 0, 0.25, 0.5
                // or 0.75, so different clients can show different dances.
                var danceType = Random.Range(0, 4);
                Animator.SetFloat(DanceTypeVarName, danceType / (float) 4);
            }
        }

        public void Fall()
        {
            // Clears any pending stand-up or run trigger so that neither fires after the fall
            // starts.
            ResetTrigger(StandUpAnimationTrigger);
            ResetTrigger(RunAnimationTrigger);
            SetTrigger(FallAnimationTrigger);
        }

        public void Eat()
        {
            // Ignores eating while base layer 0 is in the state named FallDown.
            if (Animator.GetCurrentAnimatorStateInfo(0).IsName("FallDown"))
                return;
            SetTrigger(EatAnimationTrigger);
        }

        public void Finish(int place)
        {
            SetTrigger(FinishAnimationTrigger);
            // Unlike the trigger, these parameters are set only on this client's animator.
            Animator.SetInteger(FinishAnimationTypeVarName, place);
            if (place <= 1)
            {
                // Places of 1 or less pick a win variant, 0 to 2 mapped to 0, 0.5 or 1.
                var type = Random.Range(0, WinAnimationsCount);
                Animator.SetFloat(WinAnimationTypeVarName, type / (float) (WinAnimationsCount - 1));
            }
            else
            {
                var type = Random.Range(0, LoseAnimationsCount);
                Animator.SetFloat(LoseAnimationTypeVarName, type / (float) (LoseAnimationsCount - 1));
            }
        }

        public void Jump()
        {
            ResetTrigger(JumpFinishAnimationTrigger);
            SetTrigger(JumpAnimationTrigger);
        }

        public void Run()
        {
            SetTrigger(RunAnimationTrigger);
        }

        public void ThrowBack()
        {
            SetTrigger(ThrowBackAnimationTrigger);
        }

        public void StandUp()
        {
            SetTrigger(StandUpAnimationTrigger);
        }

        public void Prepare()
        {
            SetTrigger(PrepareAnimationTrigger);
            // Six variants, 0 to 5, are spread over 0..1 in steps of 0.2.
            var idleType = Random.Range(0, PrepareAnimationsCount);
            Animator.SetFloat(PrepareAnimationTypeVarName, (float) idleType / (PrepareAnimationsCount - 1));
        }

        public void EndJump()
        {
            // Sets the landing trigger and clears any unconsumed jump trigger so the jump does not
            // restart.
            SetTrigger(JumpFinishAnimationTrigger);
            ResetTrigger(JumpAnimationTrigger);
        }

        public void UpdateBlinking(float value)
        {
            // Skips renderers that have been destroyed and sets only the alpha of each material
            // color.
            foreach (var renderer in renderers.Where(r => r))
            {
                var color = renderer.material.color;
                color.a = value;
                renderer.material.color = color;
            }
        }

        public void StopBlink()
        {
            UpdateBlinking(1f);
        }

        public void InitOrder(int order)
        {
            // Includes inactive children. Each call adds the offset again to the current order.
            renderers = GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var spriteRenderer in renderers)
            {
                // Shifts each player's sprites into its own band of 1000. For example, order 2
                // adds 2000, which keeps the sprites' own relative order inside that band.
                spriteRenderer.sortingOrder += order*1000;
            }
        }

        public void Dance()
        {
            // Clears a pending run trigger so the dance is not cut off by running.
            ResetTrigger(RunAnimationTrigger);
            SetTrigger(DanceAnimationTrigger);
        }
    }
}
