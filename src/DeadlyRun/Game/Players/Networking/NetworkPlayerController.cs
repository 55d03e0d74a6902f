/*
 * Stands in for a player driven over the network rather than by local input. It reports
 * IsControlledByLocalPlayer as false and carries a packet travel time and a handler. It overrides
 * commands, movement, jumps, modifiers and Update with bodies that do nothing, so the base
 * versions of these are not run.
 */
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.Modifiers;

namespace DeadlyRun.Game.Players.Networking
{
    public class NetworkPlayerController : PlayerController
    {
        public override bool IsControlledByLocalPlayer => false;
        public double PacketTravelTime { get; set; }
        public NetworkPlayerHandler Handler { get; set; }

        public override void HandleCommand(Command command)
        {
            
        }

        public override void MoveUpdate()
        {

        }

        public override void MakeJump(bool canDouble)
        {

        }

        public override void ApplyModifier(Modifier playerModifier)
        {

        }

        public override void RemoveModifier(Modifier playerModifier)
        {

        }

        protected override void Update()
        {
            
        }
    }
}
