namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// A request to a player from the input, a bot, an item or the level. PlayerController.HandleCommand
    /// lets the active items replace or swallow it first, then applies what is left.
    /// </summary>
    public abstract class Command
    {
        public abstract void ApplyTo(PlayerController player);
    }
}
