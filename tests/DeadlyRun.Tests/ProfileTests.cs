/*
 * Checks the player's saved profile. It covers what a new player starts with, and that wallet,
 * level, energy and name changes survive a restart on the same PlayerPrefs file. It also checks
 * that experience stops raising the level at the top, and that an older save version or an
 * unreadable save falls back to defaults.
 */
using System.Linq;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Wallet;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    public class ProfileTests : EngineTest
    {
        [Fact]
        public void NewPlayerGetsTheDefaultOfEverySave()
        {
            StartGame();

            Assert.Equal(400, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Equal(20, Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.Equal(1, Profile.Level.Level);
            Assert.True(Profile.Energy.IsFull);
            Assert.Equal(new[] { PlayerItemType.Fish, PlayerItemType.AngelWings, PlayerItemType.Lego }, Profile.Inventory.Weapons);
            Assert.False(Profile.Tutorial.ZombieCreated);
            Assert.StartsWith("Player#", Profile.Data.Name);
        }

        [Fact]
        public void ChangesAreSavedAndTheNextStartRestoresThem()
        {
            StartGame();
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 150, CurrencyItemType.Cheat);
            // 300 exp takes the player from level 1 to level 2, as the check after the restart
            // shows.
            Profile.Level.AddExp(300, CurrencyItemType.Race, RaceType.Practice);
            Profile.Energy.LoseOneEnergyPoint(EnergySource.Race);
            Profile.Data.UpdateName("Rotten");
            // Frames are run before the restart so the changes have been made through the game's
            // own updates before Restart saves PlayerPrefs.
            EngineHost.RunFrames(2);

            Restart();

            Assert.Equal(550, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Equal(Profile.Energy.Slots - 1, Profile.Energy.Points);
            Assert.Equal("Rotten", Profile.Data.Name);
            Assert.Equal(2, Profile.Level.Level);
        }

        /// <summary>At the top level more exp is kept, but raises no level and restores no energy.</summary>
        [Fact]
        public void ExpAtTheTopLevelLevelsUpNoMore()
        {
            StartGame();
            var levelUps = 0;
            Profile.Level.LevelUp += level => levelUps++;
            // TotalExpForLevel(50) reaches level 50 in one call, and that counts as a single
            // LevelUp event. The tuple checks level and event count together.
            Profile.Level.AddExp(Data.GameValues.TotalExpForLevel(50), CurrencyItemType.Race, RaceType.Practice);
            Assert.Equal((50, 1), (Profile.Level.Level, levelUps));
            // The level-up is marked rewarded and one energy point is lost. The next AddExp can
            // then show that it neither resets the flag nor refills energy.
            Profile.Level.RewardedForLevelUp = true;
            Profile.Energy.LoseOneEnergyPoint(EnergySource.Race);

            Profile.Level.AddExp(10, CurrencyItemType.Race, RaceType.Practice);
            Assert.Equal((50, 1), (Profile.Level.Level, levelUps));
            Assert.True(Profile.Level.RewardedForLevelUp);
            Assert.Equal(Profile.Energy.Slots - 1, Profile.Energy.Points);
        }

        [Fact]
        public void AnOldVersionOfTheSavesIsWipedAndAnUnreadableSaveFallsBackToItsDefault()
        {
            StartGame();
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 100, CurrencyItemType.Cheat);
            EngineHost.RunFrames(2);

            // Writing the version key one below the current version makes the next start treat the
            // saves as an old version, so the 100 added coins are lost.
            PlayerPrefs.SetInt(LocalSaver.VersionKey, LocalSaver.SavesVersion - 1);
            Restart();
            Assert.Equal(400, Profile.Wallet.GetAmount(CurrencyType.CoinZ));

            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 100, CurrencyItemType.Cheat);
            EngineHost.RunFrames(2);
            // The wallet's loader cannot read this value, so the wallet falls back to its 400
            // default and the log records a loading error.
            PlayerPrefs.SetString(SaveType.Wallet.ToKey(), "bm90IGEgc2F2ZQ==");
            Restart();
            Assert.Equal(400, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Contains(EngineHost.Log, line => line.Contains("Loading error"));
        }
    }
}
