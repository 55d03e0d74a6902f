/*
 * On entry the player keeps its current horizontal speed and slides on, losing 10% of it every
 * frame. Once the speed is within 0.1 of zero, the player is flagged as needing perfect sync.
 * EndState returns false.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class FinishState : PlayerState
    {
        public override StateType StateType => Players.States.StateType.FinishState;
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            slideSpeed = player.CurrentHorizontalSpeed;
        }

        private float slideSpeed;

        public override void Update(PlayerController player)
        {
            // The decay is per frame, not per second, so higher frame rates stop the slide sooner.
            slideSpeed *= 0.9f;
            player.transform.Translate(slideSpeed * Time.deltaTime, 0, 0);
            if (slideSpeed.AlmostEquals(0, 0.1f))
            {
                if (!player.NeedsPerfectSync)
                {
                    player.NeedsPerfectSync = true;
                }
            }
        }

        public override bool EndState(PlayerController player)
        {
            return false;
        }
    }
}
