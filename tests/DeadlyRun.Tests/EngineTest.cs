using System;
using System.IO;
using DeadlyRun;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.Game;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Base of the tests that run the game: each test starts with a fresh engine, an empty
    /// PlayerPrefs file of its own and the scenes the example host names.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), $"deadlyrun-test-{Guid.NewGuid():N}.json");

        protected EngineTest()
        {
            Environment.SetEnvironmentVariable("DEADLYRUN_PLAYERPREFS", PrefsFile);
            // The game's server is not there unless a test starts the stand-in: a closed local port.
            Environment.SetEnvironmentVariable("DEADLYRUN_HOST_MAP", "game-server.example:8080=127.0.0.1:9");
            EngineHost.Reset();
            PhotonCloud.Reset();
            FacebookStandIn.Reset();
            BillingStandIn.Reset();
            AdsStandIn.Reset();
            RegisterScenes();
        }

        private static void RegisterScenes()
        {
            EngineHost.RegisterScene("Loading", typeof(AppController), typeof(LoadingSceneController));
            EngineHost.RegisterScene("MainMenu", typeof(MenuSceneController), typeof(MenuFlowController), typeof(WindowPrefabs));
            EngineHost.RegisterScene("LevelScene", typeof(GameSceneController));
        }

        /// <summary>Loads the Loading scene and runs frames until the main menu is up.</summary>
        protected void StartGame()
        {
            EngineHost.LoadScene("Loading");
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500, true),
                "The main menu did not load:\n" + string.Join("\n", EngineHost.Log));
            EngineHost.RunFrames(5);
        }

        /// <summary>Starts the game again on the same PlayerPrefs file, as a second launch.</summary>
        protected void Restart()
        {
            PlayerPrefs.Save();
            EngineHost.Reset();
            RegisterScenes();
            StartGame();
        }

        /// <summary>Enters a menu state as the menu's Animator does.</summary>
        protected static void Enter(StateMachineBehaviour state) =>
            state.OnStateEnter(MenuSceneController.Instance.MenuAnimator, default, 0);

        /// <summary>Leaves a menu state as the menu's Animator does.</summary>
        protected static void Exit(StateMachineBehaviour state) =>
            state.OnStateExit(MenuSceneController.Instance.MenuAnimator, default, 0);

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (File.Exists(PrefsFile))
            {
                File.Delete(PrefsFile);
            }
        }
    }
}
