/*
 * Plays the run animation on start and hands movement to the player's MoveUpdate on every update
 * while in this state.
 */
namespace DeadlyRun.Game.Players.States
{
    /// <summary>
    /// State when player runs.
    /// </summary>
    public class RunState: PlayerState
    {
        public override StateType StateType => StateType.RunState;

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Run();
        }

        public override void Update(PlayerController player)
        {
            player.MoveUpdate();
        }
    }
}
