using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Knocks the player down. A fall caused by an obstacle does not slide on through it; a hit by
    /// a weapon slides.
    /// </summary>
    public class FallCommand : Command
    {
        private readonly bool isObstacleCaused;

        public FallCommand(bool isObstacleCaused)
        {
            this.isObstacleCaused = isObstacleCaused;
        }

        public override void ApplyTo(PlayerController player)
        {
            player.TrySetCurrentState(new FallState
            {
                IsObstacleCaused = isObstacleCaused,
                NoSlide = isObstacleCaused
            });
        }
    }
}
