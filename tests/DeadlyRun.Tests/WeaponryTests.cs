/*
 * Drives the pre-race weaponry window through the menu's state machine and checks its draw, its
 * paid and free rerolls, and the ad slot. OpenWeaponry selects a game mode, enters WeaponryState,
 * takes the flow controller's current window and clicks it before two frames run, so the window
 * has drawn by the time a test reads it. The drawn weapons are read from the window's private
 * chosen field by reflection. The profile's currency, level and random seed show what a reroll
 * spent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 6: the weaponry window before a race draws the weapons, rerolls them and unlocks the
    /// ad slot.
    /// </summary>
    public class WeaponryTests : EngineTest
    {
        [Fact]
        public void APaidRerollDrawsAgainForCoinsAndWithoutCoinsChangesNothing()
        {
            StartGame();
            // Every weapon owned, so four slots and the ad slot draw from eight weapons.
            Profile.Weaponry.Weapons.Except(Profile.Inventory.Weapons).ToList().ForEach(Profile.Inventory.UnblockWeapon);
            var window = OpenWeaponry(new ArenaMode());
            var coins = Profile.Wallet.GetAmount(CurrencyType.CoinZ);
            // ToList takes a snapshot, so a later change to the window's own list can't alter this
            // copy.
            var drawn = Chosen(window).ToList();
            Assert.Equal(5, drawn.Count);

            window.Reroll();
            Assert.Equal(coins - GameValues.RerollCost(Profile.Level.Level), Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.NotEqual(drawn, Chosen(window));

            // Adding minus the whole balance leaves exactly zero CoinZ for the unpaid reroll
            // below.
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, -Profile.Wallet.GetAmount(CurrencyType.CoinZ), Analytics.CurrencyItemType.Cheat);
            drawn = Chosen(window).ToList();
            // A refused reroll must leave the profile's seed unmoved as well as the draw.
            var seed = Profile.Data.RandomSeed;
            window.Reroll();
            Assert.Equal(0, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Equal(drawn, Chosen(window));
            Assert.Equal(seed, Profile.Data.RandomSeed);
        }

        [Fact]
        public void AFreeRerollChargesNothingAndAnAdUnlocksTheExtraSlot()
        {
            StartGame();
            var window = OpenWeaponry(new PracticeMode());
            var coins = Profile.Wallet.GetAmount(CurrencyType.CoinZ);
            // Practice mode's reroll here must leave the CoinZ balance as it was.
            window.Reroll();
            Assert.Equal(coins, Profile.Wallet.GetAmount(CurrencyType.CoinZ));

            window.ShowAd();
            EngineHost.RunFrames(2);
            MenuFlowController.Instance.SelectLevel("Level1");
            MenuFlowController.Instance.OnNextClicked();
            // The watched ad adds one weapon to the mode's usual slot count.
            Assert.Equal(new PracticeMode().WeaponSlots + 1, Profile.Weapons.Count);
        }

        private static List<PlayerItemType> Chosen(WeaponryWindow window) =>
            (List<PlayerItemType>)typeof(WeaponryWindow).GetField("chosen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);

        /// <summary>Enters the weaponry state for the mode, as the menu's Animator does.</summary>
        internal static WeaponryWindow OpenWeaponry(IGameMode mode)
        {
            MenuSceneController.Instance.SelectGameMode(mode);
            Enter(new WeaponryState());
            var window = Assert.IsType<WeaponryWindow>(MenuFlowController.Instance.CurrentWindow);
            window.OnClick();
            EngineHost.RunFrames(2);
            return window;
        }
    }
}
