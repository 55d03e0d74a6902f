/*
 * Tests rewards through menu states and a local game server. A race that crosses into level 2
 * leads to a level-up reward given once. The daily check asks the server for the date and gives at
 * most one reward per server day. A failing server counts as offline, and the chest room spends
 * keys to open chests. StartServer and StartFailingServer point the game's server host at a local
 * server through the same host map variable the base class sets. Check enters the daily-check
 * state and runs frames until one of its two triggers is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Data;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.States.Logic;
using DeadlyRun.UI.Windows.Abstract;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 11: race rewards and level-up, daily rewards, the chest room.
    /// </summary>
    public class RewardTests : EngineTest
    {
        private static Animator MenuAnimator => MenuSceneController.Instance.MenuAnimator;

        [Fact]
        public void ARaceCrossingALevelBoundaryLevelsUpAndTheLevelUpIsRewardedOnce()
        {
            StartGame();
            // Stopping one exp short of level 2 means any exp the race gives crosses the boundary.
            Profile.Level.AddExp(GameValues.TotalExpForLevel(2) - 1, CurrencyItemType.Cheat, RaceType.Practice);
            // RewardedRace plays locally but creates the rewards RaceMode would.
            PracticeRaceTests.StartPracticeRace(new RewardedRace());
            // RewardsStack stays null until a race has given rewards.
            Assert.True(EngineHost.RunUntil(() => Profile.Data.RewardsStack != null, 3000), "The race gave no rewards");

            Enter(new LoadMenuState());
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu" && MenuSceneController.Instance, 500));
            EngineHost.RunFrames(2);
            var rewardsState = new RewardsWindowsState();
            Enter(rewardsState);
            // After the rewards state is entered and left, the Animator's bool says the level-up
            // has not been rewarded yet.
            Exit(rewardsState);
            Assert.Equal(2, Profile.Level.Level);
            Assert.True(MenuAnimator.GetBool("NotYetRewardedForLevelup"));

            var teeth = Profile.Wallet.GetAmount(CurrencyType.Teeth);
            var jumps = Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Jump);
            var levelUp = new LevelUpState();
            Enter(levelUp);
            EngineHost.RunFrames(1);
            // The window shows the level and an item per reward, the booster's as its potion.
            var window = Assert.IsType<LevelUpWindow>(MenuFlowController.Instance.CurrentWindow);
            Assert.Equal("2", window.GetComponentInChildren<Text>().text);
            Assert.Equal(2, window.GetComponentsInChildren<RewardItem>().Length);
            Assert.NotNull(window.GetComponentInChildren<PotionView>());
            Exit(levelUp);
            // Leaving the level-up state pays PremPLev teeth and FreePerk(2) jump boosters and
            // clears the bool.
            Assert.Equal(teeth + GameValues.PremPLev(), Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.Equal(jumps + GameValues.FreePerk(2), Profile.Inventory.Chest.GetBoosterAmounts(BoosterType.Jump));
            Assert.False(MenuAnimator.GetBool("NotYetRewardedForLevelup"));

            // The next start does not offer the level-up again.
            EngineHost.RunFrames(2);
            // Restart reloads from the same PlayerPrefs, so the bool staying false shows that the
            // rewarded level-up was saved.
            Restart();
            Assert.Equal(2, Profile.Level.Level);
            Assert.False(MenuAnimator.GetBool("NotYetRewardedForLevelup"));
        }

        [Fact]
        public void TheDailyCheckGivesOneRewardAServerDayTheTutorialRewardOnceAndNoneOffline()
        {
            // The using declaration disposes the server when the test ends.
            using var server = StartServer();
            server.Today = new DateTime(2030, 1, 1);
            StartGame();
            // The game's availability check finishes some frames after the start, so the test
            // waits for it to reach the local server.
            Assert.True(EngineHost.RunUntil(() => AppConfig.InternetAvailable, 500, true), "The server did not answer");
            Profile.Tutorial.CompleteTutorialRace();
            Profile.Tutorial.StartRace();
            Profile.Tutorial.StartRace();

            // The tutorial's reward first, then one a server day.
            var keys = Profile.Inventory.Keys;
            // The first check gives the tutorial's reward, a single item worth one key, before any
            // daily one.
            Assert.Equal("GetDailyRewards", Check());
            var daily = new DailyRewardsState();
            Enter(daily);
            Assert.Single(MenuFlowController.Instance.CurrentWindow.GetComponentsInChildren<RewardItem>());
            Exit(daily);
            Assert.Equal(keys + 1, Profile.Inventory.Keys);
            Assert.Equal("GetDailyRewards", Check());
            // The stored date is the server's day, not the machine's clock.
            Assert.Equal("2030-01-01", Profile.Inventory.LastDailyRewardDate);
            // A second check on the same server day is skipped. Moving the server a day on allows
            // exactly one more.
            Assert.Equal("SkipDailyRewards", Check());
            server.Today = new DateTime(2030, 1, 2);
            Assert.Equal("GetDailyRewards", Check());
            Assert.Equal("SkipDailyRewards", Check());

            server.Today = new DateTime(2030, 1, 3);
            // While the flag says offline the check skips, and the stored date stays at the
            // previous day.
            AppConfig.InternetAvailable = false;
            Assert.Equal("SkipDailyRewards", Check());
            Assert.Equal("2030-01-02", Profile.Inventory.LastDailyRewardDate);
        }

        [Fact]
        public void AServerErrorOnTheDateCountsAsOffline()
        {
            // The listener answers the date request with status 500, which the game treats as no
            // internet.
            using var server = StartFailingServer();
            StartGame();
            Assert.False(AppConfig.InternetAvailable);
        }

        [Fact]
        public void OpeningAChestSpendsAKeyAndGrantsItsRewardsAndWithNoKeysNothingOpens()
        {
            StartGame();
            var chestRoom = new ChestRoomState();
            chestRoom.OnStateMachineEnter(MenuAnimator, 0);
            MenuAnimator.Play("Init");
            chestRoom.OnStateEnter(MenuAnimator, MenuAnimator.GetCurrentAnimatorStateInfo(0), 0);
            var room = UnityEngine.Object.FindObjectOfType<ChestRoomWindow>();
            var chests = room.GetComponentsInChildren<ChestView>();
            MenuAnimator.Play("Choose Chest");
            chestRoom.OnStateEnter(MenuAnimator, MenuAnimator.GetCurrentAnimatorStateInfo(0), 0);
            EngineHost.RunFrames(30);

            // Without keys the chest does not open.
            Assert.Equal(0, Profile.Inventory.Keys);
            // With zero keys, the click opens no reward window.
            chests[0].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Null(UnityEngine.Object.FindObjectOfType<RewardWindow>());

            // Keys bought with teeth; the weapon slot comes first: at level 1 the hot sauce.
            var teeth = Profile.Wallet.GetAmount(CurrencyType.Teeth);
            // OnBuyClicked spends KeysCost teeth. The key counts after it show it gives three
            // keys: 2 after the first opening and 1 after the second, one key per chest.
            room.OnBuyClicked();
            Assert.Equal(teeth - GameValues.KeysCost(), Profile.Wallet.GetAmount(CurrencyType.Teeth));
            chests[0].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal(2, Profile.Inventory.Keys);
            var popup = UnityEngine.Object.FindObjectOfType<RewardWindow>();
            // The pop-up shows the weapon before it reaches the inventory. It is added only after
            // the room's next action and the closing frames.
            Assert.Equal("Tobasco", popup.GetComponentInChildren<Image>().sprite.name);
            Assert.DoesNotContain(PlayerItemType.Tobasco, Profile.Inventory.Weapons);
            room.OnNextAction();
            // A tap on the pop-up while it closes does nothing more.
            popup.OnImageClicked();
            EngineHost.RunFrames(120);
            Assert.Contains(PlayerItemType.Tobasco, Profile.Inventory.Weapons);
            Assert.Null(UnityEngine.Object.FindObjectOfType<RewardWindow>());

            // An opened chest does not open again; the next one opens with the next key.
            chests[0].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal(2, Profile.Inventory.Keys);
            chests[1].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal(1, Profile.Inventory.Keys);
            Assert.True(UnityEngine.Object.FindObjectOfType<RewardWindow>());
        }

        private static GameServerStandIn StartServer()
        {
            var server = GameServerStandIn.Start();
            // The host map is set before the test calls StartGame, so the game's requests for the
            // server go to this local port.
            Environment.SetEnvironmentVariable("DEADLYRUN_HOST_MAP", server.HostMapFor("game-server.example:8080"));
            // The first request of a process is slow; the game's one-second timeout is for a warm one.
            new System.Net.Http.HttpClient().GetStringAsync($"http://127.0.0.1:{server.Port}/tools/date").Wait();
            return server;
        }

        /// <summary>A server in the game server's place that answers every request with a server error.</summary>
        private static HttpListener StartFailingServer()
        {
            // Binding port 0 lets the system choose a free port. The probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = $"127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://{address}/");
            listener.Start();
            // The loop answers every request with 500 and an error body while the listener is
            // listening.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = 500;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"Status\":\"ERROR\"}"));
                    context.Response.Close();
                }
            });
            Environment.SetEnvironmentVariable("DEADLYRUN_HOST_MAP", "game-server.example:8080=" + address);
            // One request is made before the game starts, as in StartServer, so the game's own
            // request finds the server warm.
            new System.Net.Http.HttpClient().GetAsync($"http://{address}/tools/date").Wait();
            return listener;
        }

        /// <summary>Runs the daily check and gives the trigger it set.</summary>
        private static string Check()
        {
            Enter(new CheckDailyRewards());
            string trigger = null;
            // RunUntil stores the first trigger that is set, so the result is null if neither is
            // set within 200 frames.
            EngineHost.RunUntil(() => (trigger = new[] { "GetDailyRewards", "SkipDailyRewards" }
                .FirstOrDefault(MenuAnimator.IsTriggerSet)) != null, 200, true);
            return trigger;
        }

        /// <summary>A local race that rewards as an online race does.</summary>
        private class RewardedRace : PracticeMode, IGameMode
        {
            /// <summary>
            /// The new keyword hides PracticeMode's CreateRewards. Because the class implements
            /// IGameMode again, calls through the interface reach this method and return RaceMode's
            /// rewards.
            /// </summary>
            public new List<Reward> CreateRewards(int level, int place) => new RaceMode().CreateRewards(level, place);
        }
    }
}
