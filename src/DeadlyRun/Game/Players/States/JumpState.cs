/*
 * Drives a jump. On start it plays the jump animation and calls MakeJump. Each update then keeps
 * pushing the jump through ContinueJump for up to one second, unless it was a one-time impulse or
 * EndForce was called. Every update also moves the player sideways by forceX.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class JumpState : PlayerState
    {
        private float forceX;
        private bool canDouble;
        private bool stillApplyingJump;
        private float timeOfForcedEnd;

        public JumpState(float forceX = 0, bool canDouble = true, bool oneTimeImpulse = false)
        {
            this.forceX = forceX;
            this.canDouble = canDouble;
            this.stillApplyingJump = !oneTimeImpulse;
            // The one-second window counts from when this object is created, not from StartState,
            // so a state built early has less time to continue the jump.
            timeOfForcedEnd = Time.time + 1;
        }

        public override StateType StateType => StateType.JumpState;

        /// <summary>
        /// Reports the jump's own sideways force instead of the player's current speed.
        /// </summary>
        public override float HorizontalSpeed => forceX;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Jump();
            player.MakeJump(canDouble);
        }

        public override void Update(PlayerController player)
        {
            if (timeOfForcedEnd < Time.time)
            {
                stillApplyingJump = false;
            }
            if (stillApplyingJump)
            {
                player.ContinueJump();
            }
            player.TranslateX(forceX);
        }

        public override bool EndState(PlayerController player)
        {
            player.Animator.EndJump();
            return true;
        }

        /// <summary>
        /// Scales the sideways force for the rest of the jump; for example, 4 with mult 0.5 becomes
        /// 2.
        /// </summary>
        public void ChangeHorizontalVelocityBy(float mult)
        {
            forceX *= mult;
        }

        public void EndForce()
        {
            stillApplyingJump = false;
        }
    }
}
