using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Puts the player into the run state; a player already running keeps its state.
    /// </summary>
    public class RunCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            if (player.CurrentState?.StateType == StateType.RunState)
                return;

            player.TrySetCurrentState(PlayerState.Create(StateType.RunState));
        }
    }
}
