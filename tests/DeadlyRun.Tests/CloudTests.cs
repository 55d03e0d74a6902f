/*
 * Runs the game against a GameServerStandIn that each test starts for itself, with
 * DEADLYRUN_HOST_MAP sending the game's server address to it. The constructor sets the map and
 * makes three warm-up requests. Dispose tears down the base engine state first, then the server.
 * Tests connect Facebook to get a guid, read the server's copy with ServerInterface.Load, and
 * write older or newer copies with ServerInterface.Save. They then call Restart so that the game
 * loads again and has to choose between the copies. Await runs frames until a task completes and
 * then returns its result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Players.Clothes;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Network;
using DeadlyRun.Network.Responses;
using DeadlyRun.UI;
using DeadlyRun.UI.States.Startup;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using Facebook.Unity;
using GameServer;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// xUnit builds one instance per test, so each test gets its own server and sets the host map
    /// again.
    /// </summary>
    public class CloudTests : EngineTest
    {
        /// <summary>
        /// The field initialiser starts the server before the constructor body runs, so HostMapFor
        /// can already give its address.
        /// </summary>
        private readonly GameServerStandIn server = GameServerStandIn.Start();

        public CloudTests()
        {
            // Requests for game-server.example:8080 go to this test's server. The warm-up below
            // uses the same address.
            Environment.SetEnvironmentVariable("DEADLYRUN_HOST_MAP", server.HostMapFor("game-server.example:8080"));
            // The first requests of a process are slow; the game's one-second timeout is for warm ones.
            for (var i = 0; i < 3; i++)
            {
                // Each request waits up to ten seconds. Only isDone is watched, so a failed
                // warm-up does not stop the loop.
                var www = new WWW("http://game-server.example:8080/deadlyrun/tools/date");
                SpinWait.SpinUntil(() => www.isDone, 10000);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            server.Dispose();
        }

        private static T Await<T>(Task<T> task)
        {
            // The test allows up to 500 frames. After that, Result does not block, and a task that
            // failed throws from Result.
            Assert.True(EngineHost.RunUntil(() => task.IsCompleted, 500, true));
            return task.Result;
        }

        private void ConnectFacebook()
        {
            // The connect goes through the create-zombie window's button, the same path a player
            // takes. If no guid appears, the engine log becomes the failure message.
            WindowPrefabs.Instance.ShowCreateZombieWindow(MenuFlowController.Instance.Skeleton).ConnectToFb();
            Assert.True(EngineHost.RunUntil(() => Profile.Data.HasGuid, 500, true), string.Join("\n", EngineHost.Log));
            // The connect's own saves reach the server before a test's later ones: the server keeps
            // the save of a key that arrives last, so an overtaken one would undo a later change.
            EngineHost.RunFrames(25, true);
        }

        /// <summary>
        /// Loads the server's copy of one save kind for the current guid and decodes it as T.
        /// CloudCoins reads the CoinZ entry from the wallet copy.
        /// </summary>
        private T CloudSave<T>(SaveType type) => ((ProgressResponse)Await(ServerInterface.Load(type.ToKey(), Profile.Data.Guid))).GetSave<T>();

        private int CloudCoins() => CloudSave<WalletSave>(SaveType.Wallet).Currencies[CurrencyType.CoinZ];

        [Fact]
        public void ConnectingFacebookGetsAGuidAndTheRewardAndLaterSavesReachTheServer()
        {
            StartGame();
            var teeth = Profile.Wallet.GetAmount(CurrencyType.Teeth);

            ConnectFacebook();

            // Connecting adds 32 teeth to what the player had.
            Assert.Equal(teeth + 32, Profile.Wallet.GetAmount(CurrencyType.Teeth));
            Assert.True(Profile.Data.IsLoggedInToFacebook());
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 77, CurrencyItemType.Cheat);
            // The starting 400 plus 77 gives 477. The wait's result is ignored, and the assert
            // after it reports any failure.
            EngineHost.RunUntil(() => CloudCoins() == 477, 50, true);
            Assert.Equal(477, CloudCoins());
        }

        [Fact]
        public void AfterACancelledFailedOrSuccessfulConnectNextStillCreatesTheZombie()
        {
            StartGame();
            Enter(new CreateZombieState());
            var window = (CreateZombieWindow)MenuFlowController.Instance.CurrentWindow;
            // Each answer opens the message window, which an outside click then closes. After all
            // three answers, the profile must have a guid.
            foreach (var answer in new[] { FacebookStandIn.Answer.Cancelled, FacebookStandIn.Answer.Error, FacebookStandIn.Answer.Success })
            {
                FacebookStandIn.LoginAnswer = answer;
                window.ConnectToFb();
                Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<FacebookMessageWindow>() != null, 500, true));
                UnityEngine.Object.FindObjectOfType<FacebookMessageWindow>().OnOutsideClick();
                EngineHost.RunFrames(2);
            }
            Assert.True(Profile.Data.HasGuid);
            Assert.True(MenuSceneController.Instance.MenuAnimator.IsTriggerSet("OutsideClick"));

            // After all three answers, Next must still create the zombie.
            UnityEngine.Object.FindObjectOfType<NextButton>().OnClick();
            Assert.True(Profile.Tutorial.ZombieCreated);
        }

        [Fact]
        public void TheLoadTakesTheNewerOfTheLocalAndTheCloudCopy()
        {
            StartGame();
            ConnectFacebook();
            var guid = Profile.Data.Guid;

            // A newer cloud copy wins.
            ServerInterface.Save(SaveType.Wallet.ToKey(), new WalletSave(new System.Collections.Generic.Dictionary<CurrencyType, int>
                { [CurrencyType.CoinZ] = 9000, [CurrencyType.Teeth] = 1 }), DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeMilliseconds(), guid);
            // The copy timestamped a day ahead is newer than the local one. Ten frames let it
            // reach the server before Restart loads.
            EngineHost.RunFrames(10, true);
            Restart();
            Assert.Equal(9000, Profile.Wallet.GetAmount(CurrencyType.CoinZ));

            // An older cloud copy loses, and the local one is sent up.
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 1, CurrencyItemType.Cheat);
            ServerInterface.Save(SaveType.Wallet.ToKey(), new WalletSave(new System.Collections.Generic.Dictionary<CurrencyType, int>
                { [CurrencyType.CoinZ] = 5, [CurrencyType.Teeth] = 1 }), 1, guid);
            EngineHost.RunFrames(10, true);
            Restart();
            // The local 9001 beats the cloud copy of 5 saved at time 1, and the cloud is then
            // brought up to 9001.
            Assert.Equal(9001, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            EngineHost.RunUntil(() => CloudCoins() == 9001, 50, true);
            Assert.Equal(9001, CloudCoins());
        }

        /// <summary>A later local save of another kind does not make an older local wallet beat a newer cloud one.</summary>
        [Fact]
        public void EachKindOfSaveIsComparedByItsOwnTime()
        {
            StartGame();
            ConnectFacebook();
            // The local wallet of 401 is saved first, and then the cloud gets a newer 9000. The
            // exp save after that is newer still, but it is of another kind.
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 1, CurrencyItemType.Cheat);
            EngineHost.RunFrames(10, true);
            ServerInterface.Save(SaveType.Wallet.ToKey(), new WalletSave(new System.Collections.Generic.Dictionary<CurrencyType, int>
                { [CurrencyType.CoinZ] = 9000, [CurrencyType.Teeth] = 1 }), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Profile.Data.Guid);
            EngineHost.RunFrames(10, true);
            Profile.Level.AddExp(1, CurrencyItemType.Cheat, RaceType.Practice);
            EngineHost.RunFrames(10, true);

            // If every kind were compared by a single time, the later exp save would make the
            // local 401 win. The cloud's 9000 must win instead.
            Restart();
            Assert.Equal(9000, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
        }

        [Fact]
        public void AnAccountThatAlreadyHasProgressOffersToLoadIt()
        {
            StartGame();
            ConnectFacebook();
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 1000, CurrencyItemType.Cheat);
            // The server's wallet reaches 1400, which is 400 plus 1000.
            EngineHost.RunUntil(() => CloudCoins() == 1400, 50, true);
            // A costume with empty slots, in one save.
            Profile.Costume.Clear();
            // Only the default cloth is worn, so the cloud costume must hold exactly one item
            // before the test goes on.
            Profile.Costume.Wear(AppConfig.ClothesConfig.clothes.First(cloth => cloth.isDefault));
            var costume = Profile.Costume.CostumeIds;
            EngineHost.RunUntil(() => CloudSave<CostumeSave>(SaveType.Costume).Clothes.Count == 1, 50, true);

            // The same Facebook user on a new device.
            PlayerPrefs.DeleteAll();
            Restart();
            ConnectFacebook();
            Assert.Equal(400, Profile.Wallet.GetAmount(CurrencyType.CoinZ));

            // Loading the old account passes through the Loading scene back to MainMenu with a
            // soft reset. It restores the server's 1400 coins and the saved costume.
            UnityEngine.Object.FindObjectOfType<OldFbAccountWindow>().LoadOldAccount();
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Loading", 100));
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500, true));
            Assert.True(AppController.SoftResetExecuted);
            Assert.Equal(1400, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Equal(costume, Profile.Costume.CostumeIds);
        }

        [Fact]
        public void WithTheServerDownTheLoadFallsBackToTheLocalSave()
        {
            StartGame();
            ConnectFacebook();
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 10, CurrencyItemType.Cheat);
            EngineHost.RunFrames(2);

            // With the server stopped before Restart, the cloud load fails. The local 410 is kept,
            // and the log says the local save was used.
            server.Dispose();
            Restart();

            Assert.Equal(410, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.Contains(EngineHost.Log, line => line.Contains("using local save"));
        }
    }
}
