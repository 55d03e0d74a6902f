using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;

namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// An item active on a player: it can filter the player's commands and be finished early.
    /// </summary>
    public interface IPlayerItem
    {
        PlayerItemType Type { get; }
        void Use(PlayerController playerController);
        void ForceFinish(bool causedByFall);
        Command ProcessCommand(Command original);
    }
}
