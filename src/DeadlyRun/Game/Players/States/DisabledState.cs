/*
 * Player state that turns the player's physics off on entry and back on when it ends, returning
 * true from EndState.
 */
namespace DeadlyRun.Game.Players.States
{
    public class DisabledState : PlayerState
    {
        public override StateType StateType => Players.States.StateType.Disabled;
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.SetPhysicsEnabled(false);
        }

        public override bool EndState(PlayerController player)
        {
            base.EndState(player);
            player.SetPhysicsEnabled(true);
            return true;
        }
    }
}
