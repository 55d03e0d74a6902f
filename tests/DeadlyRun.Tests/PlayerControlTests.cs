/*
 * Drives the user's runner in a practice race through its InputHandler and commands, checking its
 * state, position, camera and immortality after each step, and counts a bot's jump decisions over
 * 400 fresh AIResolver objects. StartRunning follows PracticeRaceTests.StartPracticeRace and is
 * internal and static so other test classes can reuse it. Every test calls StartGame before it.
 * HighestPointOfJump samples the runner each frame until it is back in RunState. JumpsIn400 needs
 * no race, only a floor the test builds, and fixes Unity's random seed so the counts repeat
 * between runs.
 */
using System.Linq;
using Base.Physics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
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
        internal static PlayerController StartRunning(bool keepBots = false, bool throughWeaponry = false)
        {
            PracticeRaceTests.StartPracticeRace(new PracticeRaceTests.RewardedPracticeMode(), throughWeaponry);
            // The null-conditional chain keeps the check false while the level scene and its
            // runner are still loading; it runs for at most 1000 frames.
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer?.CurrentState?.StateType == StateType.RunState, 1000),
                "The race did not start:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
            // A floor long enough for the test's jumps; the bots and their weapons are taken out
            // unless asked for, and the finish is moved away until the test wants it.
            var floor = new GameObject("Long floor") { layer = LayerMask.NameToLayer("platform") };
            // The floor is centred at x 500 and is 1000 wide and 1 high, so it spans x 0 to 1000
            // with its top at y 0.
            floor.transform.position = new Vector3(500f, -0.5f, 0f);
            floor.AddComponent<BoxCollider2D>().size = new Vector2(1000f, 1f);
            floor.GetComponent<BoxCollider2D>().isTrigger = true;
            floor.AddComponent<PlatformLevelItem>();
            // With keepBots set, the loop walks an empty array and no bot is removed.
            foreach (var bot in keepBots ? new PlayerAIController[0] : Object.FindObjectsOfType<PlayerAIController>())
            {
                // Object.Destroy takes effect at the end of the frame, so the bots are still there
                // until the caller runs one.
                Object.Destroy(bot.gameObject);
            }
            // The finish sits at x 500, in the middle of the long floor and far ahead of the
            // start.
            Object.FindObjectOfType<FinishLevelItem>().transform.position = new Vector3(500f, 1f, 0f);
            return GameSceneController.Instance.Race.UserPlayer;
        }

        /// <summary>Holds the jump for the given frames, releases it, and returns the highest point before landing.</summary>
        private static float HighestPointOfJump(PlayerController player, InputHandler input, int heldFrames)
        {
            // The first sample is taken after the caller's jump press and the frame it ran.
            var highest = player.position.y;
            EngineHost.RunFrames(heldFrames);
            input.OnJumpReleased();
            // RunUntil's result is not checked here; if the runner never lands, the assert below
            // fails instead. The height is sampled before the state check, so the landing frame
            // also counts.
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
            // The input handler sits on the same object as the GameSceneController.
            var input = GameSceneController.Instance.GetComponent<InputHandler>();
            var physics = player.GetComponent<PlayerPhysics>();

            var followCamera = Object.FindObjectOfType<CameraSmoothFollow2D>().transform;
            var x = player.position.x;
            var cameraX = followCamera.position.x;
            EngineHost.RunFrames(10);
            Assert.Equal(StateType.RunState, StateOf(player));
            Assert.True(player.position.x > x);
            // The camera follows the runner.
            Assert.InRange(followCamera.position.x - cameraX, (player.position.x - x) / 2f, (player.position.x - x) * 1.5f);
            Assert.Equal(player.CurrentHorizontalSpeed, player.CurrentSpeed.x, 3);

            input.OnJumpPressed();
            // A pressed jump takes effect only once a frame runs.
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.JumpState, StateOf(player));
            Assert.True(physics.Velocity.y > 0);
            // Held for 20 frames, then compared with a tap of 1 frame that must land at least 0.1
            // lower.
            var heldTo = HighestPointOfJump(player, input, 20);
            // HighestPointOfJump has already asserted RunState, so this press starts a new jump
            // from the ground.
            input.OnJumpPressed();
            EngineHost.RunFrames(1);
            var tappedTo = HighestPointOfJump(player, input, 1);
            Assert.True(heldTo > tappedTo + 0.1f, $"A held jump ({heldTo}) is no higher than a tap ({tappedTo})");

            input.OnSwipe();
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.JumpState, StateOf(player));
            // A swipe gives a long jump whose horizontal speed equals the LongJump value, to three
            // decimals.
            Assert.Equal(player.Values.Get(PlayerParam.LongJump), player.CurrentSpeed.x, 3);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The long jump did not land");

            // The command changes the state at once, without a frame, as the next assert shows.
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
            // Waiting out the fall's immortality makes the immortality checked after the respawn a
            // new one. The result is not asserted; this waits for at most 600 frames.
            EngineHost.RunUntil(() => !player.HasImmortality, 600);
            // y -20 is far below the floor's top at y 0.
            player.transform.position = new Vector3(player.position.x, -20f, 0f);
            EngineHost.RunFrames(1);
            Assert.Equal(StateType.Disabled, StateOf(player));
            Assert.Equal(1, drowned);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The runner did not respawn");
            // The runner comes back at the portal's x, to one decimal.
            Assert.Equal(Object.FindObjectOfType<RespawnPortal>().transform.position.x, player.position.x, 1);
            Assert.True(player.HasImmortality);

            var place = 0;
            // place starts at 0, so a value of 1 shows that the handler ran. With the bots
            // removed, the runner can only finish first.
            GameSceneController.Instance.Race.LocalPlayerFinished += (p, t) => place = p;
            // The finish is moved 2 units ahead of the runner and 1 unit up.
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

        /// <summary>A runner who drowns while still immortal comes back with a new immortality that ends the earlier one.</summary>
        [Fact]
        public void ImmortalityGrantedAgainEndsTheEarlierOne()
        {
            StartGame();
            var player = StartRunning();
            player.HandleCommand(new FallCommand(false));
            Assert.True(EngineHost.RunUntil(() => player.HasImmortality, 300), "The runner did not get up immortal");

            // This drowning happens while the fall's immortality is still on.
            player.transform.position = new Vector3(player.position.x, -20f, 0f);
            EngineHost.RunFrames(1);
            Assert.True(EngineHost.RunUntil(() => StateOf(player) == StateType.RunState, 300), "The runner did not respawn");
            Assert.True(player.HasImmortality);
            // Only one modifier exists, so the earlier one was ended and not kept alongside the
            // new one.
            Assert.Single(Object.FindObjectsOfType<Game.Items.PlayerItems.ImmortalModifier>());
        }

        /// <summary>
        /// Issue 22: every runner, bots included, gets its own band of sorting orders, so a bot's
        /// immortality after a fall blinks and ends with the modifier's duration.
        /// </summary>
        [Fact]
        public void EveryRunnerHasItsOrderAndABotsImmortalityEnds()
        {
            StartGame();
            StartRunning(keepBots: true);
            var players = Object.FindObjectsOfType<PlayerController>();
            // Sorted, the orders must be 0, 1000, 2000 and 3000, one band per runner whatever
            // order FindObjectsOfType returns them in.
            Assert.Equal(new[] { 0, 1000, 2000, 3000 }, players.Select(p => p.GetComponentInChildren<SpriteRenderer>().sortingOrder).OrderBy(o => o));

            var bot = players.First(p => !p.IsControlledByLocalPlayer);
            bot.HandleCommand(new FallCommand(false));
            Assert.True(EngineHost.RunUntil(() => bot.HasImmortality, 300), "The bot did not get up immortal");
            // The clock is read on the first frame the bot is immortal, and the elapsed time is
            // compared with ImmortalityDuration to one decimal.
            var from = Time.time;
            Assert.True(EngineHost.RunUntil(() => !bot.HasImmortality, 600), "The bot stayed immortal");
            Assert.Equal(bot.Values.Get(PlayerParam.ImmortalityDuration), Time.time - from, 1);
        }

        /// <summary>
        /// A bot standing at x 0 on the floor: with an obstacle ahead it jumps at its strength from
        /// game.json (strengths only once the tutorial is done), over a pit at even odds, and on
        /// flat ground never.
        /// </summary>
        [Fact]
        public void ABotJumpsOverPitsAndObstaclesAtItsOdds()
        {
            StartGame();
            // This floor spans x -10 to 10 with its top at y 0; no race is started for this test.
            var floor = Box("Floor", LayerMask.NameToLayer("platform"), new Vector3(0f, -0.5f, 0f), new Vector2(20f, 1f)).AddComponent<PlatformLevelItem>();
            // The obstacle covers x 0.5 to 1.5 and y 0 to 1, right in front of the bot's bounds at
            // x -0.5 to 0.5.
            GameObject Obstacle() => Box("Obstacle", LayerMask.NameToLayer("obstacle"), new Vector3(1f, 0.5f, 0f), Vector2.one);
            Assert.Equal(0, JumpsIn400(floor, 1));
            // Before the tutorial is done, bot 1 jumps over the obstacle at most 12 times in 400.
            Assert.InRange(JumpsIn400(floor, 1, Obstacle), 0, 12);

            Profile.Tutorial.CompleteTutorialRace();
            Assert.Equal(0, JumpsIn400(floor, 1));
            // After the tutorial, bot 1 jumps 290 to 350 times in 400, and bot 3 jumps every time.
            Assert.InRange(JumpsIn400(floor, 1, Obstacle), 290, 350);
            Assert.Equal(400, JumpsIn400(floor, 3, Obstacle));

            // A pit from x 0.6 to 3.
            floor.transform.position = new Vector3(-9.4f, -0.5f, 0f);
            // The moved floor spans x -19.4 to 0.6 and this one spans x 3 to 23, a gap of 2.4,
            // under the bots' jumpDistance of 2.5.
            Box("Far floor", LayerMask.NameToLayer("platform"), new Vector3(13f, -0.5f, 0f), new Vector2(20f, 1f)).AddComponent<PlatformLevelItem>();
            Assert.InRange(JumpsIn400(floor, 1), 160, 240);
        }

        /// <summary>
        /// This makes only the collider; callers add PlatformLevelItem when the box is to be a
        /// floor.
        /// </summary>
        private static GameObject Box(string name, int layer, Vector3 position, Vector2 size)
        {
            var box = new GameObject(name) { layer = layer };
            box.transform.position = position;
            box.AddComponent<BoxCollider2D>().size = size;
            return box;
        }

        /// <summary>How many of 400 fresh bots of that number, each asked once, jump.</summary>
        private static int JumpsIn400(PlatformLevelItem floor, int botNumber, System.Func<GameObject> ahead = null)
        {
            // One obstacle is shared by all 400 bots and is removed after the loop.
            var thing = ahead?.Invoke();
            // Setting the seed before every count gives each call the same random sequence.
            Random.seed = 400;
            var jumps = 0;
            for (var i = 0; i < 400; i++)
            {
                var resolver = new GameObject("Bot").AddComponent<AIResolver>();
                // The bounds are 1 by 1 and centred at (0, 0.5), so the bot stands on the floor's
                // top at x 0.
                resolver.playerBounds = new Bounds(new Vector3(0f, 0.5f, 0f), Vector3.one);
                resolver.currentPlatform = floor;
                resolver.needCheckJump = true;
                resolver.jumpDistance = 2.5f;
                resolver.jumpMaxHeight = 2.5f;
                resolver.BotNumber = botNumber;
                // The platforms are sorted around the bounds before the single HandleInput call.
                resolver.SortPlatforms(resolver.playerBounds);
                // Only a JumpBeginCommand counts; any other result counts as no jump.
                if (resolver.HandleInput() is JumpBeginCommand)
                {
                    jumps++;
                }
                // DestroyImmediate removes each bot before the next one is made, because no frame
                // runs inside the loop.
                Object.DestroyImmediate(resolver.gameObject);
            }
            if (thing != null)
            {
                Object.DestroyImmediate(thing);
            }
            return jumps;
        }
    }
}
