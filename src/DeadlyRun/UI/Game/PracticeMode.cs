/*
 * Practice rules: no rewards, no charge, free rerolls, infinite boosters, all weapons, no quest
 * tracking, and the level always loads. Matchmaking runs in Photon offline mode on the level
 * chosen in LevelLoader.
 */
using System.Collections.Generic;
using Analytics;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.Game
{
    public class PracticeMode : IGameMode
    {
        public List<Reward> CreateRewards(int level, int place)
        {
            // Practice gives no rewards for any level or place.
            return new List<Reward>();
        }

        public int WeaponSlots
        {
            get { return 4; }
        }


        public RaceType RaceType
        {
            get { return RaceType.Practice; }
        }

        public Price TicketPrice
        {
            get { return new Price(CurrencyType.Energy, 0); }
        }

        public bool ShouldTrackQuests
        {
            get { return false; }
        }

        public bool RerollsAreFree
        {
            get { return true; }
        }

        public bool InfiniteBoosters
        {
            get { return true; }
        }

        public bool AreAllWeaponsAvailable
        {
            get { return true; }
        }

        public bool AutoLevelSelectEnabled
        {
            get { return false; }
        }

        public bool CanLoadGame
        {
            get { return true; }
        }

        public MatchMaker MatchMaker
        {
            // Each read builds an offline MatchMaker of type "p" fixed to LevelLoader's current
            // levelName; the full level list is used only when that name is null.
            get { return new MatchMaker(LevelLoader.AllRaceLevels, "p", GameGlobalMonoBehaviour<LevelLoader>.Instance.levelName, true); }
        }

        public bool TryLoadLevel(LevelLoader levelLoader)
        {
            // Loading is never blocked, since practice costs nothing.
            levelLoader.LoadLevel();
            return true;
        }

        /// <summary>
        /// Nothing is charged, matching the zero-energy TicketPrice.
        /// </summary>
        public void SpendPrice()
        {
        }
    }
}
