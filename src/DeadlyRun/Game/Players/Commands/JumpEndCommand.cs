using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// The jump is released: the jump force stops being added, so a short tap gives a low jump.
    /// </summary>
    public class JumpEndCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            var jumpState = player.CurrentState as JumpState;
            jumpState?.EndForce();
        }
    }
}
