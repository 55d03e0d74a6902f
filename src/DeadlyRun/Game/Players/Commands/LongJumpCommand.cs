using DeadlyRun.Configs;
using DeadlyRun.Game.Players.States;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// A single push with the LongJump horizontal speed instead of the run speed; it is neither
    /// held longer nor doubled.
    /// </summary>
    public class LongJumpCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            if (!player.CanJump)
                return;

            player.TrySetCurrentState(PlayerState.Jump(player.Values.Get(PlayerParam.LongJump), false, true));
        }
    }
}
