/*
 * Drives the coin and teeth banks and the race energy through the running game, then checks the
 * wallet and energy in Profile. Each test starts the game, enters a menu state or calls a window
 * or cell directly, and advances the engine with EngineHost.RunFrames or RunUntil so that
 * purchases, ads and timers can resolve. OpenBank enters a bank state and returns the parent of
 * its cells. The pack tests pick cells by their index, so they depend on the cell order and on the
 * count of eleven that OpenBank asserts. The tests take a new player's twenty teeth and 400 coins
 * as their starting amounts.
 */
using System;
using Base.Store;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Energy;
using DeadlyRun.Game.Players.Store;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.InventoryWindow;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 14: the coin and teeth banks, the energy spent on races and its refill.
    /// </summary>
    public class BankAndEnergyTests : EngineTest
    {
        /// <summary>
        /// The Animator is read through the menu scene's singleton on each access, so it always
        /// comes from the scene that is loaded at that moment.
        /// </summary>
        private static Animator MenuAnimator => MenuSceneController.Instance.MenuAnimator;

        [Fact]
        public void AMoneyPackGrantsNothingUnpaidAndThePackWhenPaid()
        {
            StartGame();
            // The state is kept so that this same instance can be exited at the end of the test.
            var bank = new TeethBankState();
            var cells = OpenBank(bank);
            // The ad cell first, then the packs in the config's order.
            var teethPack = cells.GetChild(1).GetComponent<ShopItemCell>();
            // The teeth bank opens at its first teeth pack.
            Assert.Equal(-CellWidth(cells), cells.localPosition.x);
            // This is the amount of the level's first hard-currency pack. The cell's label must
            // show this number, and the wallet gains it once the payment goes through.
            var amount = GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, 1, ShopItemType.CoinsPackHard);
            Assert.Equal(amount.ToString(), teethPack.transform.Find("amount").GetComponent<Text>().text);

            // Payment is not yet allowed here. The click and the frames that let the purchase
            // resolve leave the teeth at the starting twenty, and the failure is logged with the
            // product id.
            teethPack.OnClick();
            EngineHost.RunFrames(3);
            Assert.Equal(20, Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.Contains(EngineHost.Log, line => line.Contains("teeth_pack_1 failed"));

            // Once payment is allowed, the same cell adds the pack on top of the twenty. The paid
            // list holds the product once, so the earlier failed attempt was not recorded.
            BillingStandIn.Pays = true;
            teethPack.OnClick();
            EngineHost.RunFrames(3);
            Assert.Equal(20 + amount, Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.Equal(new[] { "teeth_pack_1" }, BillingStandIn.Paid);

            // Leaving the state must remove the window within one frame.
            Exit(bank);
            EngineHost.RunFrames(1);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BankWindow>());
        }

        [Fact]
        public void ASoftPackTradesTeethForCoinsOrIsRefusedAndTheAdPackGrantsOnFinished()
        {
            StartGame();
            var cells = OpenBank(new CoinsBankState());
            // Cells 6 and 7 are the first two coins packs, as the opening offset of six cell
            // widths shows.
            var softPack = cells.GetChild(6).GetComponent<ShopItemCell>();
            // The coins bank opens at its first coins pack.
            Assert.Equal(-6 * CellWidth(cells), cells.localPosition.x);
            var biggerSoftPack = cells.GetChild(7).GetComponent<ShopItemCell>();

            // The bigger soft pack uses up all of a new player's teeth: teeth drop to zero, and
            // coins become 400 plus the second soft amount.
            biggerSoftPack.OnClick();
            Assert.Equal(0, Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.Equal(400 + ShopItem.amountsOfSoft[1], Profile.Wallet.GetAmount(CurrencyType.CoinZ));

            // With no teeth left, the smaller pack is refused. Coins stay as they were, and the
            // menu Animator gets the trigger that opens the teeth bank instead.
            softPack.OnClick();
            Assert.Equal(400 + ShopItem.amountsOfSoft[1], Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.True(MenuAnimator.IsTriggerSet("TeethBankClicked"));

            var adPack = cells.GetChild(0).GetComponent<ShopItemCell>();
            // The ad pack grants its coins only after frames pass for the ad to finish. The cell
            // then tests false, as a destroyed Unity object does.
            adPack.OnClick();
            EngineHost.RunFrames(3);
            var forAd = GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, 1, ShopItemType.CoinsPackForAd);
            Assert.Equal(400 + ShopItem.amountsOfSoft[1] + forAd, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.False(adPack);
        }

        [Fact]
        public void AnEnergyPointSpentOnARaceComesBackAfterTheTimer()
        {
            StartGame();
            // Paying a race's price takes one point and starts a restore timer. Its remaining time
            // must sit within one minute below RestoreTime.
            new RaceMode().SpendPrice();
            Assert.Equal(PlayerEnergy.DefaultSlots - 1, Profile.Energy.Points);
            Assert.InRange(Profile.Energy.TimeTillRestore, PlayerEnergy.RestoreTime - TimeSpan.FromMinutes(1), PlayerEnergy.RestoreTime);

            // The restore timer started all but two seconds of a restore time ago, as after ten
            // minutes away: the point is due while the menu's energy indicator is up.
            var startedAt = DateTime.UtcNow - PlayerEnergy.RestoreTime + TimeSpan.FromSeconds(2);
            // The timer start is set back to two seconds short of a full restore. One frame runs
            // before Restart so that the profile reloads from this save.
            SaveController.Save(new EnergySave(Profile.Energy.Points, Profile.Energy.Slots, startedAt.Ticks));
            EngineHost.RunFrames(1);
            Restart();
            // After AddComponent the indicator already has a Timer child, and that child's Text is
            // what the final check reads.
            var timer = new GameObject("Energy").AddComponent<EnergyIndicator>().GetComponentInChildren<Timer>();

            // The test allows up to 250 frames for the last two seconds to pass. The extra frame
            // lets the label redraw as a full count, such as "N/N" where N is DefaultSlots.
            Assert.True(EngineHost.RunUntil(() => Profile.Energy.IsFull, 250, true), "The point did not come back");
            EngineHost.RunFrames(1);
            Assert.Equal($"{PlayerEnergy.DefaultSlots}/{PlayerEnergy.DefaultSlots}", timer.GetComponent<Text>().text);
        }

        [Fact]
        public void TheRefillWindowFillsTheEnergyForItsPrice()
        {
            StartGame();
            // Two races spend two points. The refill then fills every slot at once, and here it
            // costs two of the starting twenty teeth.
            new RaceMode().SpendPrice();
            new RaceMode().SpendPrice();
            var state = new EnergyScreenState();
            Enter(state);
            EngineHost.RunFrames(1);

            UnityEngine.Object.FindObjectOfType<RefillWindow>().OnRefillClicked();
            Assert.True(Profile.Energy.IsFull);
            Assert.Equal(20 - 2, Profile.Wallet.GetAmount(CurrencyType.Teeth));
        }

        /// <summary>
        /// Opens a bank through its menu state, as the menu's Animator enters it, and gives the
        /// parent of its cells.
        /// </summary>
        private static Transform OpenBank(ModalWindowScreen state)
        {
            // Entering the state does not find the window straight away, so one frame runs before
            // the lookup.
            Enter(state);
            EngineHost.RunFrames(1);
            var cells = UnityEngine.Object.FindObjectOfType<BankWindow>().transform.Find("Cells");
            // Index 0 is the ad cell, the teeth packs start at index 1 and the coins packs at
            // index 6. The tests pick cells by these positions.
            Assert.Equal(11, cells.childCount);
            return cells;
        }

        /// <summary>
        /// A cell's minWidth is the step of the strip. Opening at pack n sets localPosition.x to
        /// minus n widths, for example -6 widths for the coins bank.
        /// </summary>
        private static float CellWidth(Transform cells) => cells.GetChild(0).GetComponent<LayoutElement>().minWidth;
    }
}
