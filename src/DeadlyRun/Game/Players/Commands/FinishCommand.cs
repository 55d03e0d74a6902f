using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Ends the player's race at the given place: the finish state and the win or lose animation.
    /// </summary>
    public class FinishCommand : Command
    {
        private readonly int place;

        public FinishCommand(int place)
        {
            this.place = place;
        }

        public override void ApplyTo(PlayerController player)
        {
            if (player.TrySetCurrentState(PlayerState.Create(StateType.FinishState)))
                player.Animator.Finish(place);
        }
    }
}
