using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Data;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.InventoryWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DeadlyRun.Tests.BankAndEnergyTests;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 12: the booster shop, the boosters taken before a race and their effect in it.
    /// </summary>
    public class BoostersTests : EngineTest
    {
        private static Animator MenuAnimator => MenuSceneController.Instance.MenuAnimator;

        [Fact]
        public void TheShopSellsABoosterIntoTheChestOrRefusesWithoutMoney()
        {
            StartGame();
            GiveBoosterViews();
            var cells = new GameObject("Cells").transform;
            Set(Get(MenuFlowController.Instance, "boosterShopWindow"), "cellsParent", cells);
            new BoostersModalWindowState().OnStateEnter();
            EngineHost.RunFrames(1);

            // Level 1 unlocks speed and acceleration; a new player has two and one of them.
            Assert.Equal(2, cells.childCount);
            var speed = cells.GetChild(0).GetComponent<BoosterShopItemCell>();
            var owned = (Text)Get(speed, "currentAmount");
            Assert.Equal("2", owned.text);

            var cost = GameValues.PerkCost();
            var bought = 0;
            while (Profile.Wallet.GetAmount(CurrencyType.CoinZ) >= cost)
            {
                speed.OnClick();
                bought++;
            }
            Assert.Equal(400 - bought * cost, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Equal(2 + bought, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
            Assert.Equal((2 + bought).ToString(), owned.text);

            speed.OnClick();
            Assert.Equal(2 + bought, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
            Assert.True(MenuAnimator.IsTriggerSet("CoinsBankClicked"));
        }

        [Fact]
        public void ABoosterTakenBeforeARaceRaisesThePlayerForThatRunAndIsSpent()
        {
            StartGame();
            GiveBoosterViews();
            var mode = new ChargedPracticeMode();
            MenuSceneController.Instance.SelectGameMode(mode);
            var baseSpeed = Profile.LocalPlayerValues.GetBase(PlayerParam.Speed);
            TakeBooster(BoosterType.Speed);
            Assert.Equal(1, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));

            PracticeRaceTests.StartPracticeRace(mode);
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000), "The user's player did not spawn");
            EngineHost.RunFrames(2);
            Assert.Equal(baseSpeed * 1.1f, GameSceneController.Instance.Race.UserPlayer.Values.Get(PlayerParam.Speed), 3);

            new LoadMenuState().OnStateEnter();
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500), "The menu did not come back");
            Assert.Equal(baseSpeed, Profile.LocalPlayerValues.Get(PlayerParam.Speed));
        }

        [Fact]
        public void AnInfiniteBoostersModeSpendsNone()
        {
            StartGame();
            GiveBoosterViews();
            MenuSceneController.Instance.SelectGameMode(new PracticeMode());
            TakeBooster(BoosterType.Acceleration);

            Assert.Equal(1, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Acceleration));
            Assert.True(Profile.LocalPlayerValues.Get(PlayerParam.Acceleration) > Profile.LocalPlayerValues.GetBase(PlayerParam.Acceleration));
        }

        [Fact]
        public void APressPutsOneBoosterInAChosenSlotAndALongPressTheRest()
        {
            StartGame();
            GiveBoosterViews();
            MenuSceneController.Instance.SelectGameMode(new RaceMode());
            var view = new GameObject("Chest").AddComponent<BoosterChestView>();
            var slots = new List<BoosterSlot> { Slot(), Slot() };
            var chosen = Slot();
            var indicator = new GameObject("Effect").AddComponent<EffectIndicator>();
            indicator.gameObject.SetActive(false);
            Set(view, "slots", slots);
            Set(view, "chosen", new List<BoosterSlot> { chosen });
            Set(view, "indicators", new List<EffectIndicator> { indicator });
            EngineHost.RunFrames(1);

            var press = slots[0].GetComponent<LongPressHandler>();
            press.OnPointerDown();
            press.OnPointerUp();
            Assert.Equal((BoosterType.Speed, 1), (chosen.Type, chosen.Amount));
            Assert.Equal(1, slots[0].Amount);
            Assert.Equal(PlayerParam.Speed, indicator.Param);

            press.OnPointerDown();
            EngineHost.RunFrames(30);
            Assert.True(slots[0].IsEmpty);
            var taken = Assert.Single(view.ChosenBoosters);
            Assert.Equal((BoosterType.Speed, 2), (taken.First, taken.Second));
            Assert.Equal(2, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
        }

        private static BoosterSlot Slot()
        {
            var slot = new GameObject("Slot").AddComponent<BoosterSlot>();
            Set(slot, "viewParent", new GameObject("View").transform);
            return slot;
        }

        /// <summary>
        /// The pre-race window's toggle of one booster, tapped.
        /// </summary>
        private static void TakeBooster(BoosterType type)
        {
            var toggle = new GameObject("Booster").AddComponent<BoosterToggle>();
            Set(toggle, "boosterType", type);
            EngineHost.RunFrames(1);
            toggle.OnClick();
        }

        /// <summary>
        /// The booster views that the Icons prefab holds, one per booster type.
        /// </summary>
        private static void GiveBoosterViews() =>
            Set(Icons.Instance, "boosters", Enumerable.Range(0, 4).Select(i => new GameObject("Potion").AddComponent<PotionView>()).ToList());

        /// <summary>
        /// Practice with boosters taken from the chest, as a race spends them.
        /// </summary>
        private class ChargedPracticeMode : PracticeMode, IGameMode
        {
            public new bool InfinteBoosters => false;
        }
    }
}
