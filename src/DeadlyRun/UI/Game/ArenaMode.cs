/*
 * Arena entry is paid with a held ticket or, failing that, with coins through the wallet.
 * TryLoadLevel only checks that one of these is possible; SpendPrice takes the payment later, when
 * GameSceneController sees the race start. When neither is possible, the bank opens on CoinZ
 * instead of loading.
 */
using System.Collections.Generic;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.Tools;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.Game
{
    public class ArenaMode : IGameMode
    {
        public bool CanLoadGame
        {
            get { return Profile.Inventory.Tickets > 0 || Profile.Wallet.CanBuyArenaTicket; }
        }

        /// <summary>
        /// Loads the level when a ticket is held or one can be bought, without spending either;
        /// otherwise opens the bank and returns false, so the caller stays in the menu.
        /// </summary>
        public bool TryLoadLevel(LevelLoader levelLoader)
        {
            if (Profile.Inventory.Tickets > 0)
            {
                levelLoader.LoadLevel();
                return true;
            }
            
            if(Profile.Wallet.CanBuyArenaTicket)
            {
                levelLoader.LoadLevel();
                return true;
            }

            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnBankClicked(CurrencyType.CoinZ);
            return false;
        }

        /// <summary>
        /// Held tickets are used before coins, the same order TryLoadLevel checks, so a player who
        /// holds a ticket is never charged coins.
        /// </summary>
        public void SpendPrice()
        {
            if (Profile.Inventory.Tickets > 0)
                Profile.Inventory.SpendTicket();
            else Profile.Wallet.BuyArenaTicket();
        }

        public List<Reward> CreateRewards(int level, int place)
        {
            return RewardHelper.CreateRewardForArena(level, place, RaceType.Arena);
        }

        public int WeaponSlots
        {
            get { return 4; }
        }

        public RaceType RaceType
        {
            get { return RaceType.Arena; }
        }

        public Price TicketPrice
        {
            get { return new Price(CurrencyType.TicketOrCoinz, GameValues.ArenaTicketCost); }
        }

        public bool ShouldTrackQuests
        {
            get { return true; }
        }

        public bool RerollsAreFree
        {
            get { return false; }
        }

        public bool InfiniteBoosters
        {
            get { return false; }
        }

        public bool AreAllWeaponsAvailable
        {
            get { return false; }
        }

        public bool AutoLevelSelectEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Each read builds a new MatchMaker with room type "a" and no fixed level, so a created
        /// room always gets "LevelArena1" and a joined room supplies its own level.
        /// </summary>
        public MatchMaker MatchMaker
        {
            get { return new MatchMaker(new List<string>{ "LevelArena1" }, "a"); }
        }

        public RaceType GameType {
            get { return RaceType.Arena; }
        }
    }
}
