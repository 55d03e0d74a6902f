using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Takes the player out of play with physics off, e.g. while a missile carries it.
    /// </summary>
    public class DisableCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            player.TrySetCurrentState(PlayerState.Create(StateType.Disabled));
        }
    }
}
