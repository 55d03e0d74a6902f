namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// The player throws something behind itself (the Lego bricks); only the animation plays and
    /// the state does not change.
    /// </summary>
    public class ThrowBackCommand : Command
    {
        public override void ApplyTo(PlayerController player)
        {
            player.Animator.ThrowBack();
        }
    }
}
