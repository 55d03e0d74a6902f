using System.Linq;
using Base.Physics;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.BotController;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 8: the user's runner driven through its own commands, and a bot's jump decisions.
    /// </summary>
    public class PlayerControlTests : EngineTest
    {
        /// <summary>Starts a practice race and runs until the user's runner runs.</summary>
        internal static PlayerController StartRunning()
        {
            PracticeRaceTests.StartPracticeRace(new PracticeRaceTests.RewardedPracticeMode());
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer?.CurrentState?.StateType == StateType.RunState, 1000),
                "The race did not start:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
            var floor = new GameObject("Long floor") { layer = LayerMask.NameToLayer("platform") };
            floor.transform.position = new Vector3(500f, -0.5f, 0f);
            floor.AddComponent<BoxCollider2D>().size = new Vector2(1000f, 1f);
            floor.GetComponent<BoxCollider2D>().isTrigger = true;
            floor.AddComponent<PlatformLevelItem>();
            // The bots and their weapons are taken out, and the finish is moved out of the way
            // until the test wants it.
            foreach (var bot in Object.FindObjectsOfType<PlayerAIController>())
            {
                Object.Destroy(bot.gameObject);
            }
            Object.FindObjectOfType<FinishLevelItem>().transform.position = new Vector3(500f, 1f, 0f);
            return GameSceneController.Instance.Race.UserPlayer;
        }

        /// <summary>Holds the jump for the given frames, releases it, and returns the highest point before landing.</summary>
        private static float HighestPointOfJump(PlayerController player, InputHandler input, int heldFrames)
        {
            var highest = player.position.y;
            EngineHost.RunFrames(heldFrames);
            input.OnJumpReleased();
            EngineHost.RunUntil(() =>
            {
                highest = Mathf.Max(highest, player.position.y);
                return StateOf(player) == StateType.RunState;
            }, 300);
            Assert.Equal(StateType.RunState, StateOf(player));
            return highest;
        }

        private static StateType StateOf(PlayerController player) => player.CurrentState.StateType;

        [Fact]
        public void TheRunnerRunsJumpsFallsRespawnsAndFinishesAsCommanded()
        {
            StartGame();
            var player = StartRunning();
            var input = GameSceneController.Instance.GetComponent<InputHandler>();
            var physics = player.GetComponent<PlayerPhysics>();

            var x = player.position.x;
            EngineHost.RunFrames(10);
            Assert.Equal(StateType.RunState, StateOf(player));
            Assert.True(player.position.x > x);
            Assert.Equal(player.CurrentHorizontalSpeed, player.CurrentSpeed.x, 3);

            input.OnJumpPressed();
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.JumpState, StateOf(player));
            Assert.True(physics.Velocity.y > 0);
            var heldTo = HighestPointOfJump(player, input, 20);
            input.OnJumpPressed();
            EngineHost.RunFrames(1);
            var tappedTo = HighestPointOfJump(player, input, 1);
            Assert.True(heldTo > tappedTo + 0.1f, $"A held jump ({heldTo}) is no higher than a tap ({tappedTo})");

            input.OnSwipe();
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.JumpState, StateOf(player));
            Assert.Equal(player.Values.Get(PlayerParam.LongJump), player.CurrentSpeed.x, 3);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The long jump did not land" + string.Join("\n", EngineHost.Log.TakeLast(40)) + StateOf(player) + player.position);

            player.HandleCommand(new FallCommand(false));
            Assert.Equal(StateType.FallState, StateOf(player));
            x = player.position.x;
            EngineHost.RunFrames(5);
            Assert.True(player.position.x > x, "A hit runner does not slide");
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The runner did not get up");
            Assert.True(player.HasImmortality);

            // Under the level's floor the runner is taken out and comes back at the portal.
            int drowned = 0;
            player.Drowned += () => drowned++;
            EngineHost.RunUntil(() => !player.HasImmortality, 600);
            player.transform.position = new Vector3(player.position.x, -20f, 0f);
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.Disabled, StateOf(player));
            Assert.Equal(1, drowned);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The runner did not respawn");
            Assert.Equal(Object.FindObjectOfType<RespawnPortal>().transform.position.x, player.position.x, 1);
            Assert.True(player.HasImmortality);

            var place = 0;
            GameSceneController.Instance.Race.LocalPlayerFinished += (p, t) => place = p;
            Object.FindObjectOfType<FinishLevelItem>().transform.position = player.position + new Vector3(2f, 1f, 0f);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.FinishState, 300), "The runner did not finish");
            Assert.Equal(1, place);
            // The finished runner slides to a stop.
            EngineHost.RunFrames(60);
            x = player.position.x;
            EngineHost.RunFrames(10);
            Assert.Equal(x, player.position.x, 2);
            Assert.Equal(StateType.FinishState, StateOf(player));
        }
    }
}
