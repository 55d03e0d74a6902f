/*
 * Covers buying boosters in the shop, moving them from the chest into the chosen slots of the
 * weaponry window, and their effect during a practice race. The tests reach the shop and the
 * weaponry window through WeaponryTests.OpenWeaponry and menu states. They press slots through
 * their LongPressHandler: a down followed by an up is a tap, while a down held for thirty frames
 * is a long press. TakeBooster starts a race through PracticeRaceTests.StartPracticeRace and taps
 * a HUD toggle. The assertions read the chest in Profile.Inventory and the player's values,
 * starting from a new player's two speed boosters and one acceleration booster.
 */
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.InventoryWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 12: the booster shop, the boosters taken before a race and their effect in it.
    /// </summary>
    public class BoostersTests : EngineTest
    {
        /// <summary>
        /// The Animator is looked up through the menu singleton on each access, so it follows the
        /// scene that is loaded at the time.
        /// </summary>
        private static Animator MenuAnimator => MenuSceneController.Instance.MenuAnimator;

        [Fact]
        public void TheWeaponryShopButtonOpensTheShopWhichSellsABoosterIntoTheChestAndItsViewOrRefusesWithoutMoney()
        {
            StartGame();
            var weaponry = WeaponryTests.OpenWeaponry(new RaceMode());
            weaponry.GetComponentInChildren<BoosterShopButton>().ShowBoosterShop();
            // The button only sets the Animator trigger. The test then enters the state the
            // Animator would enter and runs a frame so the window appears.
            Assert.True(MenuAnimator.IsTriggerSet("ShowCustomPopUp"));
            Enter(new BoostersModalWindowState());
            EngineHost.RunFrames(1);

            // Level 1 unlocks speed and acceleration; a new player has two and one of them.
            var cells = Object.FindObjectOfType<BoosterShopWindow>().GetComponentsInChildren<BoosterShopItemCell>();
            Assert.Equal(2, cells.Length);
            var speed = cells[0];
            var owned = speed.transform.Find("currentAmount").GetComponent<Text>();
            Assert.Equal("2", owned.text);

            // The loop buys until the coins no longer cover one perk cost, so bought is how many
            // the starting 400 pay for. For example, at a cost of 150 it buys two and leaves 100
            // coins. Each click must add one to the chest and to the cell's label.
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

            // The weaponry window's chest view, still open under the shop, offers what was bought.
            var view = weaponry.GetComponentInChildren<BoosterChestView>();
            // A tap moves one speed booster from Slot0 to the chosen ones, leaving 1 + bought of
            // the 2 + bought owned.
            var slot = view.transform.Find("Slot0").GetComponent<BoosterSlot>();
            var press = slot.GetComponent<LongPressHandler>();
            press.OnPointerDown();
            press.OnPointerUp();
            Assert.Equal(1 + bought, slot.Amount);
            // Holding for thirty frames moves the rest, so the single chosen entry holds all 2 +
            // bought.
            press.OnPointerDown();
            EngineHost.RunFrames(30);
            Assert.Equal(2 + bought, Assert.Single(view.ChosenBoosters).Second);

            // With coins now below the cost, the shop refuses: the chest keeps its count and the
            // Animator gets the coins bank trigger.
            speed.OnClick();
            Assert.Equal(2 + bought, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
            Assert.True(MenuAnimator.IsTriggerSet("CoinsBankClicked"));
        }

        [Fact]
        public void ABoosterTakenBeforeARaceRaisesThePlayerForThatRunAndIsSpent()
        {
            StartGame();
            // The base speed read before the race is the value the menu must return to afterwards.
            var baseSpeed = Profile.LocalPlayerValues.GetBase(PlayerParam.Speed);
            // This mode spends boosters from the chest, so two speed boosters drop to one. The
            // runner's speed is the base times 1.1, compared to three decimal places.
            TakeBooster(new ChargedPracticeMode(), BoosterType.Speed);
            Assert.Equal(1, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
            Assert.Equal(baseSpeed * 1.1f, GameSceneController.Instance.Race.UserPlayer.Values.Get(PlayerParam.Speed), 3);

            // Back in the menu, the local speed must equal the base again, so the boost lasted
            // only for that run.
            Enter(new LoadMenuState());
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500), "The menu did not come back");
            Assert.Equal(baseSpeed, Profile.LocalPlayerValues.Get(PlayerParam.Speed));
        }

        [Fact]
        public void AnInfiniteBoostersModeSpendsNone()
        {
            StartGame();
            // PracticeMode does not spend boosters, so the chest keeps its single acceleration
            // booster. The local acceleration still rises above its base.
            TakeBooster(new PracticeMode(), BoosterType.Acceleration);

            Assert.Equal(1, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Acceleration));
            Assert.True(Profile.LocalPlayerValues.Get(PlayerParam.Acceleration) > Profile.LocalPlayerValues.GetBase(PlayerParam.Acceleration));
        }

        [Fact]
        public void APressPutsOneBoosterInAChosenSlotAndALongPressTheRest()
        {
            StartGame();
            // The weaponry window's boosters chest; Icons' booster views must be there.
            var view = WeaponryTests.OpenWeaponry(new RaceMode()).GetComponentInChildren<BoosterChestView>();
            // This local helper finds a named child of the chest view and returns its BoosterSlot.
            BoosterSlot Slot(string name) => view.transform.Find(name).GetComponent<BoosterSlot>();
            var slot = Slot("Slot0");
            var chosen = Slot("Chosen0");
            // Effect0 belongs to the first chosen slot. It turns on and shows the booster's param
            // once something is chosen.
            var indicator = view.transform.Find("Effect0").GetComponent<EffectIndicator>();

            var press = slot.GetComponent<LongPressHandler>();
            press.OnPointerDown();
            press.OnPointerUp();
            // The tap takes one booster: Chosen0 gets one speed booster, and Slot0 keeps one of
            // its two.
            Assert.Equal((BoosterType.Speed, 1), (chosen.Type, chosen.Amount));
            Assert.Equal(1, slot.Amount);
            Assert.True(indicator.gameObject.activeSelf);
            Assert.Equal(PlayerParam.Speed, indicator.Param);

            press.OnPointerDown();
            // The long press moves the remaining booster, so Slot0 is empty and the single chosen
            // entry is speed with two. The chest still counts two, because choosing spends
            // nothing.
            EngineHost.RunFrames(30);
            Assert.True(slot.IsEmpty);
            var taken = Assert.Single(view.ChosenBoosters);
            Assert.Equal((BoosterType.Speed, 2), (taken.First, taken.Second));
            Assert.Equal(2, Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Speed));
        }

        /// <summary>A booster bought into a slot the player emptied still moves one a tap.</summary>
        [Fact]
        public void ABoosterBoughtIntoAnEmptiedSlotMovesOneATap()
        {
            StartGame();
            var weaponry = WeaponryTests.OpenWeaponry(new RaceMode());
            var view = weaponry.GetComponentInChildren<BoosterChestView>();
            var slot = view.transform.Find("Slot0").GetComponent<BoosterSlot>();
            var press = slot.GetComponent<LongPressHandler>();
            // The long press first empties Slot0 by moving both speed boosters to the chosen ones.
            press.OnPointerDown();
            EngineHost.RunFrames(30);
            Assert.True(slot.IsEmpty);

            weaponry.GetComponentInChildren<BoosterShopButton>().ShowBoosterShop();
            Enter(new BoostersModalWindowState());
            EngineHost.RunFrames(1);
            var speed = Object.FindObjectOfType<BoosterShopWindow>().GetComponentsInChildren<BoosterShopItemCell>()[0];
            // Two purchases fill the emptied slot again with speed and an amount of two.
            speed.OnClick();
            speed.OnClick();
            Assert.Equal((BoosterType.Speed, 2), (slot.Type, slot.Amount));

            // A tap still moves only one, leaving one in the slot. The chosen entry reaches three:
            // the two moved earlier plus this one.
            press.OnPointerDown();
            press.OnPointerUp();
            Assert.Equal(1, slot.Amount);
            Assert.Equal(3, Assert.Single(view.ChosenBoosters).Second);
        }

        /// <summary>
        /// Starts a practice race in the mode and taps the race HUD's toggle of one booster before
        /// the start.
        /// </summary>
        private static void TakeBooster(IGameMode mode, BoosterType type)
        {
            PracticeRaceTests.StartPracticeRace(mode);
            // The test waits up to 1000 frames for the user's player, then finds the HUD toggle by
            // the booster type's name, for example "Boosters/Speed". Two frames follow so the
            // toggle can take effect.
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000), "The user's player did not spawn");
            GameSceneController.Instance.GameUi.transform.Find("Boosters/" + type).GetComponent<BoosterToggle>().OnClick();
            EngineHost.RunFrames(2);
        }

        /// <summary>
        /// Practice with boosters taken from the chest, as a race spends them.
        /// </summary>
        private class ChargedPracticeMode : PracticeMode, IGameMode
        {
            /// <summary>
            /// This hides PracticeMode's value with false. Because IGameMode is listed again, the
            /// interface property maps to this member, so code that reads the mode through
            /// IGameMode sees the boosters as spent.
            /// </summary>
            public new bool InfiniteBoosters => false;
        }
    }
}
