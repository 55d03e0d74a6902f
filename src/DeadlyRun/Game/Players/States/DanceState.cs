/*
 * Player state that starts the dance animation on entry, does nothing per frame and returns true
 * from EndState.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class DanceState : PlayerState
    {
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Dance();
        }

        /// <summary>
        /// The empty override replaces the base per-frame logic rather than extending it.
        /// </summary>
        public override void Update(PlayerController player)
        {
        }

        public override bool EndState(PlayerController player)
        {
            return true;
        }

        public override StateType StateType => Players.States.StateType.DanceState;
    }
}
