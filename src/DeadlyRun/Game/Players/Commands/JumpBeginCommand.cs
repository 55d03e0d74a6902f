using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Starts a jump when the player may jump; the jump keeps the speed the player runs at.
    /// </summary>
    public class JumpBeginCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            if (!player.CanJump)
                return;

            player.TrySetCurrentState(PlayerState.Jump(player.CurrentHorizontalSpeed));
        }
    }
}
