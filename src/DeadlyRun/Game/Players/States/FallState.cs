/*
 * Plays a player's fall and recovery. StartState stores the player for StandUp, plays the fall
 * animation, empties the stomach, resets active items and sets the slide speed to the basic run
 * speed. Each frame, the stand-up animation starts 0.6 seconds before the configured recovery
 * time, and a run command is sent once that time has passed. Unless NoSlide is set, the player
 * also slides forward on a decaying speed until it covers the configured distance. EndState stands
 * up if that has not yet happened and uses the immortal modifier item.
 */
using DeadlyRun.Game.Players.Commands;
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class FallState : PlayerState
    {
        public bool NoSlide { get; set; }
        
        public bool IsObstacleCaused { get; set; }

        public float fallTime;
        private float slideDistance;
        private PlayerController player;
        private bool isStandingUp;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            this.player = player;
            fallTime = Time.time;
            slideDistance = 0f;
            player.Animator.Fall();
            player.Stomach.ResetStomach();
            player.ResetActiveItems(causedByFall: true);
            slideSpeed = AppConfig.GameConfig.BasicPlayerRunSpeed;
        }

        private float slideSpeed;
        public override void Update(PlayerController player)
        {
            base.Update(player);
            var timeElapsed = Time.time - fallTime;
            if (timeElapsed >= player.Values.Get(Configs.PlayerParam.RecoveryTime) - 0.6f)
            {
                StandUp();
            }

            if (timeElapsed >= player.Values.Get(Configs.PlayerParam.RecoveryTime))
            {
                player.HandleCommand(new RunCommand());
            }

            if (!NoSlide)
            {
                if (slideDistance < player.Values.Get(Configs.PlayerParam.SlideDistance))
                {
                    // Speed loses 98% per second scaled by frame time; at 60 fps each frame keeps
                    // about 0.984 of the previous value.
                    slideSpeed *= 1 - 0.98f * Time.deltaTime;
                    slideDistance += (slideSpeed) * Time.deltaTime;
                    player.transform.Translate(slideSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    slideSpeed = 0;
                }

                player.CurrentSpeed = new Vector3(slideSpeed, player.CurrentSpeed.y);
            }
        }

        private void StandUp()
        {
            if (isStandingUp)
            {
                return;
            }

            player.Animator.StandUp();
            isStandingUp = true;
        }

        public override bool EndState(PlayerController player)
        {
            StandUp();
            player.UseWeapon(Items.PlayerItems.PlayerItemType.ImmortalModfier);
            return true;
        }

        public override StateType StateType => Players.States.StateType.FallState;
    }
}
