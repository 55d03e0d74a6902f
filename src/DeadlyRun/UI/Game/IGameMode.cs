using System.Collections.Generic;
using Analytics;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Rewards;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The rules of a kind of race: its price, rewards, weapons, boosters and how a level is found.
    /// </summary>
    public interface IGameMode
    {
        RaceType RaceType { get; }
        int WeaponSlots { get; }
        Price TicketPrice { get; }
        bool ShouldTrackQuests { get; }
        bool RerollsAreFree { get; }
        bool InfiniteBoosters { get; }
        bool AreAllWeaponsAvailable { get; }
        MatchMaker MatchMaker { get; }
        List<Reward> CreateRewards(int level, int place);
        bool TryLoadLevel(LevelLoader levelLoader);
        void SpendPrice();
    }
}
