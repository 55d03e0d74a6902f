/*
 * Runs whole local races in the engine. StartPracticeRace picks a game mode and level in the menu
 * and starts the race. TestLevel builds a small level in code when its scene loads. The tests then
 * run frames until the user finishes, and check the players, spawners, countdown, rewards, places
 * list and the way back to the menu. RewardedPracticeMode passes every member through to
 * PracticeMode except CreateRewards, so the reward for each place can be predicted.
 * StartPracticeRace and TestLevel are internal so other test classes use them for their own races.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Networking;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Levels;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tools;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract.Menu;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 7: a practice race from the menu's level choice to the finish and back to the menu.
    /// </summary>
    public class PracticeRaceTests : EngineTest
    {

        [Fact]
        public void APracticeRaceRunsFromTheMenuToTheFinishAndBack()
        {
            StartGame();
            StartPracticeRace(new RewardedPracticeMode());

            // The user's player spawns some frames after the level loads, so the test waits up to
            // 1000 frames before reading the race.
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000), "The user's player did not spawn");
            var race = GameSceneController.Instance.Race;
            int finishPlace = 0;
            var finishTime = TimeSpan.Zero;
            race.LocalPlayerFinished += (place, time) => (finishPlace, finishTime) = (place, time);
            float preparedAt = -1f, startedAt = -1f;
            race.Prepared += () => preparedAt = Time.time;
            race.Started += () => startedAt = Time.time;
            var placed = new string[4];
            // Places are 1-based, so the winner fills placed[0] and the fourth runner fills
            // placed[3]. All handlers are attached before frames run, so no event is missed.
            race.SomePlayerFinished += (player, place, time) => placed[place - 1] = player.Name;

            // The race has up to 3000 frames to bring the user to the finish; finishPlace stays 0
            // until the finish event fires.
            Assert.True(EngineHost.RunUntil(() => finishPlace > 0, 3000), "The user's player did not finish");

            // The user and three bots, each on its own spawner; the start waited for the countdown.
            var players = UnityEngine.Object.FindObjectsOfType<PlayerController>();
            Assert.Equal(4, players.Length);
            Assert.Equal(3, players.Count(player => !player.IsControlledByLocalPlayer));
            // Each of the four spawners TestLevel builds is used, one per runner.
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PlayerSpawner>().Count(spawner => spawner.IsActivated));
            Assert.InRange(race.UserPlayer.StartPlace, 1, 4);
            // The start must come at least three seconds after the prepare. The 0.001 allowance
            // absorbs float rounding in Time.time.
            Assert.True(preparedAt > 0f && startedAt - preparedAt >= 3f - 0.001f, "The race did not count down before the start");

            Assert.InRange(finishPlace, 1, 4);
            Assert.Equal(finishPlace, race.UserFinishPlace);
            Assert.True(finishTime > TimeSpan.Zero);
            var reward = Assert.IsType<CurrencyReward>(Assert.Single(Profile.Data.RewardsStack));
            // With CoinsPerPlace at 10, a user who finishes third gets a single reward of 30
            // coins.
            Assert.Equal(RewardedPracticeMode.CoinsPerPlace * finishPlace, reward.Amount);
            // No boost was used: the race's boost averages go to analytics as numbers, not NaN.
            Assert.DoesNotContain(GameAnalytics.Recorded, e => e.Kind == "Design" && float.IsNaN((float)e.Values[1]));

            // The places list shows each runner at its place, then Next, whose tap the menu's
            // Animator answers with the menu's loading state.
            Assert.True(EngineHost.RunUntil(() => placed.All(name => name != null), 1000), "Not every runner finished");
            // The entries are read in hierarchy order and must match the finishing order that
            // SomePlayerFinished collected.
            var entries = GameSceneController.Instance.GameUi.GetComponentsInChildren<PlaceEntry>();
            Assert.Equal(placed, entries.Select(entry => entry.PlayerName.text));
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<NextButton>() != null, 100), "No Next button");
            UnityEngine.Object.FindObjectOfType<NextButton>().OnClick();
            Assert.True(MenuSceneController.Instance.MenuAnimator.IsTriggerSet("NextClicked"));
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
            // The test itself enters the loading state that the menu Animator would enter in
            // answer to NextClicked.
            Enter(new LoadMenuState());
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500), "The menu did not come back");
            EngineHost.RunFrames(2);
            // Back in the menu, the game scene's controller and every player object are gone.
            Assert.Null(GameSceneController.Instance);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerController>());
        }

        [Fact]
        public void AFailedMatchFailsOnce()
        {
            StartGame();
            // Already in a room, so the offline match maker cannot join one.
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.JoinRandomRoom();
            StartPracticeRace(new PracticeMode());

            Assert.True(EngineHost.RunUntil(() => EngineHost.Log.Any(line => line.Contains("FailMatch")), 500), "The match did not fail");
            // A second FailMatch called by hand must not be logged again, so the log still holds
            // exactly one line.
            GameSceneController.Instance.FailMatch();
            EngineHost.RunFrames(5);

            Assert.Equal(1, EngineHost.Log.Count(line => line.Contains("FailMatch")));
            // After the failure the controller holds no race.
            Assert.Null(GameSceneController.Instance.Race);
        }

        /// <summary>Starts the race, or with throughWeaponry, taps the weaponry window's Next, which starts it with the weapons it drew.</summary>
        internal static void StartPracticeRace(IGameMode mode, bool throughWeaponry = false)
        {
            // The level scene gets TestLevel, which builds the level on Awake. The background
            // scene named after the level's location gets only an empty component.
            EngineHost.RegisterScene("Level1", typeof(TestLevel));
            EngineHost.RegisterScene(Location.Cemetary.ToString(), typeof(Background));
            Profile.Tutorial.CompleteTutorialRace();

            MenuSceneController.Instance.SelectGameMode(mode);
            MenuFlowController.Instance.SelectLevel("Level1");
            if (throughWeaponry)
            {
                // With throughWeaponry, the weaponry window's Next starts the race, so
                // TryToStartRace is not called as well and the method returns early.
                WeaponryTests.OpenWeaponry(mode);
                MenuFlowController.Instance.OnNextClicked();
                return;
            }
            // TryToStartRace reports whether the start went ahead; false fails the calling test
            // here.
            Assert.True(MenuFlowController.Instance.TryToStartRace());
        }

        /// <summary>
        /// The few objects of a level: a floor, four spawners, a finish 12 units on, a respawn
        /// portal, the level's floor border and the camera rig.
        /// </summary>
        internal class TestLevel : MonoBehaviour
        {
            private void Awake()
            {
                // A floor centred at x 10 and 60 wide spans x -20 to 40. The finish stands at x 12
                // and is 4 high.
                Build(10f, 60f, 12f, 4f);
            }

            /// <summary>The level's objects, with the floor's centre and width and the finish's place and height.</summary>
            internal static void Build(float floorX, float floorWidth, float finishX, float finishHeight)
            {
                // The floor is on the platform layer with a trigger collider one unit thick, so
                // its top is at y 0.
                var floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("platform") };
                floor.transform.position = new Vector3(floorX, -0.5f, 0f);
                floor.AddComponent<BoxCollider2D>().size = new Vector2(floorWidth, 1f);
                floor.GetComponent<BoxCollider2D>().isTrigger = true;
                floor.AddComponent<PlatformLevelItem>();

                for (var i = 0; i < 4; i++)
                {
                    // The spawners stand at x 0, 0.5, 1 and 1.5, at height 0.6, just above the
                    // floor's top.
                    new GameObject("Spawner" + i).AddComponent<PlayerSpawner>().transform.position = new Vector3(i * 0.5f, 0.6f, 0f);
                }

                var finish = new GameObject("Finish");
                finish.transform.position = new Vector3(finishX, 1f, 0f);
                // Centred at y 1 and 4 high, the finish spans y -1 to 3. Only a player's body
                // collider triggers it.
                finish.AddComponent<BoxCollider2D>().size = new Vector2(1f, finishHeight);
                finish.GetComponent<BoxCollider2D>().isTrigger = true;
                finish.AddComponent<FinishLevelItem>().CollideWith = PlayerColliderRole.Body;

                new GameObject("Portal").AddComponent<RespawnPortal>().transform.position = new Vector3(0f, 1f, 0f);

                // The border at y -10, well below the floor, becomes the descriptor's level floor.
                var border = new GameObject("Floor border").AddComponent<LevelBorder>();
                border.transform.position = new Vector3(0f, -10f, 0f);
                var descriptor = new GameObject("Level").AddComponent<LevelDescriptor>();
                descriptor.LevelFloor = border;
                descriptor.Location = Location.Cemetary;

                var followCamera = new GameObject("Follow camera").AddComponent<Camera>();
                followCamera.gameObject.AddComponent<CameraSmoothFollow2D>();
                // The main camera stays inactive while its components and camera modes are set,
                // and is activated last. Its start-up code therefore runs with the follow camera
                // already in the list.
                var main = new GameObject("Main camera") { tag = "MainCamera" };
                main.SetActive(false);
                main.AddComponent<Camera>();
                main.AddComponent<SwitchableCamera>().CameraModes = new List<Camera> { followCamera };
                main.SetActive(true);
            }
        }

        private class Background : MonoBehaviour
        {
        }

        /// <summary>
        /// Practice that rewards the place, so the test sees the mode's rewards for the place the
        /// user finished at.
        /// </summary>
        internal class RewardedPracticeMode : IGameMode
        {
            /// <summary>
            /// Coins given for each place number, used by the test to predict the reward.
            /// </summary>
            public const int CoinsPerPlace = 10;
            /// <summary>
            /// Every member but CreateRewards is passed through to this PracticeMode, so the race
            /// plays as practice.
            /// </summary>
            private readonly PracticeMode practice = new PracticeMode();

            /// <summary>
            /// The reward grows with the place number: place 1 gives 10 coins and place 4 gives 40.
            /// </summary>
            public List<Reward> CreateRewards(int level, int place) =>
                new List<Reward> { new CurrencyReward(CurrencyType.CoinZ, CoinsPerPlace * place, CurrencyItemType.Race) };

            public RaceType RaceType => practice.RaceType;
            public int WeaponSlots => practice.WeaponSlots;
            public Price TicketPrice => practice.TicketPrice;
            public bool ShouldTrackQuests => practice.ShouldTrackQuests;
            public bool RerollsAreFree => practice.RerollsAreFree;
            public bool InfiniteBoosters => practice.InfiniteBoosters;
            public bool AreAllWeaponsAvailable => practice.AreAllWeaponsAvailable;
            public MatchMaker MatchMaker => practice.MatchMaker;
            public bool TryLoadLevel(LevelLoader levelLoader) => practice.TryLoadLevel(levelLoader);
            public void SpendPrice() => practice.SpendPrice();
        }
    }
}
