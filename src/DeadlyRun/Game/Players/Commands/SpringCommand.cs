using DeadlyRun.Game.Players.States;
using UnityEngine;

namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// A spring throws the player up with its force, on top of the speed the player runs at; the
    /// throw cannot be held longer.
    /// </summary>
    public class SpringCommand : Command
    {
        private readonly Vector2 force;

        public SpringCommand(Vector2 force)
        {
            this.force = force;
        }

        public override void ApplyTo(PlayerController player)
        {
            if (player.TrySetCurrentState(PlayerState.Jump(player.CurrentHorizontalSpeed + force.x, false, true)))
                player.ApplyForce(force);
        }
    }
}
