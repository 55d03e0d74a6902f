/*
 * Drives the main menu with the game running. Each test starts the game, then enters and leaves
 * menu states by hand, clicks buttons through their onClick events, and checks the Animator
 * triggers those clicks set and the windows the states open or close. Frames are run between steps
 * so that work done on a later update has happened before the asserts. One test drives an
 * ExecutionQueue directly to check priority order and that an open window holds back the commands
 * behind it.
 */
using System.Collections.Generic;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Data;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Menu.Controllers.states;
using DeadlyRun.Queue;
using DeadlyRun.Queue.Commands;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.States;
using DeadlyRun.UI.States.Startup;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// The menu's states are entered and left here as the menu Animator's transitions would.
    /// </summary>
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// The base constructor has already registered the scenes, so this registers MainMenu again
        /// with the same three types.
        /// </summary>
        public MenuTests()
        {
            // The menu scene also holds the window prefabs.
            EngineHost.RegisterScene("MainMenu", typeof(MenuSceneController), typeof(MenuFlowController), typeof(WindowPrefabs));
        }

        /// <summary>
        /// Read through the menu's singleton, so it can only be used after StartGame has loaded the
        /// menu scene.
        /// </summary>
        private static Animator MenuAnimator => MenuSceneController.Instance.MenuAnimator;

        [Fact]
        public void AClickBecomesATriggerAndItsStateOpensAndClosesAPopUp()
        {
            StartGame();
            var energyButton = new GameObject("Energy").AddComponent<EnergyButton>();
            // One frame is run so the new button is set up as in a running scene before its click
            // is invoked.
            EngineHost.RunFrames(1);

            energyButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(MenuAnimator.IsTriggerSet("EnergyClicked"));

            var state = new EnergyScreenState();
            Enter(state);
            EngineHost.RunFrames(1);
            // Entering the state consumes the trigger the click set, and the refill window sits
            // under the PopUpWindows object.
            Assert.False(MenuAnimator.IsTriggerSet("EnergyClicked"));
            var refill = Object.FindObjectOfType<RefillWindow>();
            Assert.Equal("PopUpWindows", refill.transform.parent.name);

            Exit(state);
            EngineHost.RunFrames(1);
            // Assert.False on a Unity object passes once it is destroyed, because Unity's bool
            // conversion of an object is false after destruction.
            Assert.False(refill);
        }

        [Fact]
        public void TheQueueRunsHighBeforeNormalAndOneForegroundCommandAtATime()
        {
            StartGame();
            var ran = new List<string>();
            var queue = new ExecutionQueue(new MassInjector());
            // The normal command is queued first, then a high window command and a high action.
            // High ones run first in queue order, so the window opens and nothing else runs while
            // it stays open.
            queue.AddToEndOfQueue(new ActionCommand(() => ran.Add("normal")), Priority.Normal);
            queue.AddToEndOfQueue(new ShowQuestWindowCommand(), Priority.High);
            queue.AddToEndOfQueue(new ActionCommand(() => ran.Add("high")), Priority.High);
            queue.StartProcessing();
            EngineHost.RunFrames(10);

            var quests = Object.FindObjectOfType<QuestListWindow>();
            Assert.True(quests);
            Assert.Empty(ran);

            // Closing the window lets the queue go on: the high action runs before the normal one,
            // though the normal one was queued first.
            quests.Close();
            EngineHost.RunFrames(10);
            Assert.Equal(new[] { "high", "normal" }, ran);
        }

        [Fact]
        public void AWindowOpenedByUIBuilderBecomesCurrentAndGetsNextAndBack()
        {
            StartGame();
            var createZombie = new CreateZombieState();
            Enter(createZombie);
            EngineHost.RunFrames(1);
            Assert.IsType<CreateZombieWindow>(MenuFlowController.Instance.CurrentWindow);

            // Next on the create-zombie window marks the tutorial's zombie as created and sets
            // NextClicked for the Animator.
            Object.FindObjectOfType<NextButton>().OnClick();
            Assert.True(Profile.Tutorial.ZombieCreated);
            Assert.True(MenuAnimator.IsTriggerSet("NextClicked"));
            Exit(createZombie);

            var chestRoom = new ChestRoomState();
            // The chest room is a sub-machine. Its enter is called once, then each inner state is
            // played and entered in turn, Init and then Choose Chest, as the Animator would.
            chestRoom.OnStateMachineEnter(MenuAnimator, 0);
            foreach (var inner in new[] { "Init", "Choose Chest" })
            {
                MenuAnimator.Play(inner);
                chestRoom.OnStateEnter(MenuAnimator, MenuAnimator.GetCurrentAnimatorStateInfo(0), 0);
                EngineHost.RunFrames(1);
            }
            var room = Assert.IsType<ChestRoomWindow>(MenuFlowController.Instance.CurrentWindow);
            var buyKeys = room.GetComponentInChildren<Toggle>();
            // The buy-keys toggle starts on, and Back turns it off as well as setting BackClicked.
            Assert.True(buyKeys.isOn);

            MenuFlowController.Instance.ShowBackButton();
            Object.FindObjectOfType<BackButton>().GetComponent<Button>().onClick.Invoke();
            Assert.False(buyKeys.isOn);
            Assert.True(MenuAnimator.IsTriggerSet("BackClicked"));
            // Leaving the chest room's sub-machine closes its window.
            chestRoom.OnStateMachineExit(MenuAnimator, 0);
            // Sixty frames are run before checking that the window is destroyed and no window is
            // current.
            EngineHost.RunFrames(60);
            Assert.False(room);
            Assert.Null(MenuFlowController.Instance.CurrentWindow);
        }

        [Fact]
        public void TheSideMenuHintsThePlayButtonAndShutsRaceAndArenaWhileOffline()
        {
            StartGame();
            Enter(new MenuScreenState());
            var menu = Assert.IsType<SideMenuWindow>(MenuFlowController.Instance.CurrentWindow);
            // The button layout depends on the A/B test, so Race and Arena are looked up under
            // whichever of the two layouts is used. They start disabled because the base class
            // maps the game server to a closed port.
            var layout = menu.transform.Find(AbTestingHelper.IsArenaButtonAboveRace() ? "ArenaAbove" : "RaceAbove");
            var race = layout.Find("Race").GetComponent<Button>();
            var arena = layout.Find("Arena").GetComponent<Button>();
            var offline = menu.transform.Find("noInternetSign").gameObject;
            Assert.True(race.GetComponent<Animator>().IsTriggerSet("PlayHint"));
            Assert.True(offline.activeSelf);
            Assert.False(race.interactable || arena.interactable);

            // The server answers again, as the internet checker reports it.
            AppConfig.InternetAvailable = true;
            // Both the flag and the change event are set, so anything that reads the flag while
            // handling the event sees the new value.
            AppConfig.OnInternetStatusChanged(true);
            Assert.False(offline.activeSelf);
            Assert.True(race.interactable && arena.interactable);
        }

        [Fact]
        public void ACurrencyIndicatorFollowsTheWallet()
        {
            StartGame();
            var text = new GameObject("Coins").AddComponent<CurrencyIndicator>().GetComponentInChildren<Text>();
            EngineHost.RunFrames(60);
            // 400 is a new player's starting CoinZ. Adding 150 must show 550 once frames have let
            // the indicator update.
            Assert.Equal("400", text.text);

            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 150, CurrencyItemType.Cheat);
            EngineHost.RunFrames(60);
            Assert.Equal("550", text.text);
        }
    }
}
