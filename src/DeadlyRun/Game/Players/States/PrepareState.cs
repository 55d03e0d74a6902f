/*
 * Starts the player's prepare animation when the state begins and adds nothing else to the base
 * state.
 */
namespace DeadlyRun.Game.Players.States
{
    public class PrepareState : PlayerState
    {
        public override StateType StateType => StateType.PrepareState;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Prepare();
        }
    }
}
