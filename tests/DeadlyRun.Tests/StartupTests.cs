/*
 * Starting the game must load the profile, bring up the menu, flow and app controllers, and log no
 * exception.
 */
using DeadlyRun.Core.Players;
using DeadlyRun.Menu.Controllers;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    public class StartupTests : EngineTest
    {
        [Fact]
        public void LoadingSceneLoadsTheProfileAndOpensTheMainMenu()
        {
            StartGame();

            Assert.NotNull(Profile.Wallet);
            // Unity objects convert to false when null or destroyed.
            Assert.True(MenuSceneController.Instance);
            Assert.True(MenuFlowController.Instance);
            Assert.True(AppController.Instance);
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
        }
    }
}
