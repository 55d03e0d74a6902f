using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Makes the player dance. It wraps the command that the music replaced, so an item that
    /// cancels the dance (the headphones) can hand that command back.
    /// </summary>
    public class DanceCommand : Command
    {
        public Command OriginalCommand { get; }

        public DanceCommand(Command originalCommand)
        {
            OriginalCommand = originalCommand;
        }

        public override void ApplyTo(PlayerController player)
        {
            if (player.CurrentState?.StateType == StateType.DanceState)
                return;

            player.TrySetCurrentState(PlayerState.Create(StateType.DanceState));
        }
    }
}
