using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.BotController;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DeadlyRun.UI.Game.Items;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 9: items fired through the runner's own UseWeapon in a practice race, a pick-up and a
    /// level item.
    /// </summary>
    public class WeaponsInRaceTests : EngineTest
    {
        private PlayerController user;
        private PlayerAIController[] bots;

        /// <summary>A running race whose bots have already used their three weapons.</summary>
        private void StartRace()
        {
            StartGame();
            user = PlayerControlTests.StartRunning(true);
            bots = Object.FindObjectsOfType<PlayerAIController>();
            foreach (var bot in bots)
            {
                typeof(PlayerAIController).GetField("weaponUsedTimes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bot, 3);
            }
        }

        /// <summary>Runs until the race HUD's hit list shows a record of that icon and these names.</summary>
        internal static HitRecord ShownHit(string icon, string left, string right = "")
        {
            HitRecord shown = null;
            Assert.True(EngineHost.RunUntil(() => (shown = Object.FindObjectsOfType<HitRecord>().LastOrDefault(record =>
                record.GetComponentInChildren<Image>().sprite?.name == icon &&
                record.GetComponentsInChildren<Text>().Select(text => text.text).SequenceEqual(new[] { left, right }))) != null, 200),
                $"The hit list shows no {icon} of {left} {right}");
            return shown;
        }

        [Fact]
        public void AFishHitsTheNearestRivalAhead()
        {
            StartRace();
            var shooter = bots[0];
            var rearX = bots.Min(bot => bot.position.x);
            shooter.transform.position = new Vector3(rearX - 6f, 0f, 0f);
            user.transform.position = new Vector3(rearX - 3f, 0f, 0f);

            shooter.UseWeapon(PlayerItemType.Fish);

            Assert.True(EngineHost.RunUntil(() => user.CurrentState.StateType == StateType.FallState, 300), "The fish did not knock the user down");
            Assert.All(bots, bot => Assert.NotEqual(StateType.FallState, bot.CurrentState.StateType));
            // The hit shows in the HUD's hit list, stays, then leaves through the top and is gone.
            var record = ShownHit("FishHit", shooter.Name, user.Name);
            var fadeOut = record.GetComponentInParent<HitList>().transform.Find("FadeOut").position;
            EngineHost.RunFrames(90);
            Assert.Equal(1f, record.GetComponent<CanvasGroup>().alpha);
            var shownAt = record.transform.position;
            Assert.True(EngineHost.RunUntil(() => record.GetComponent<CanvasGroup>().alpha < 0.1f, 100), "The record did not fade");
            Assert.True(Vector3.Distance(record.transform.position, fadeOut) < Vector3.Distance(shownAt, fadeOut) / 5, "The record did not leave");
            Assert.True(EngineHost.RunUntil(() => !record, 20), "The record is not gone");
        }

        /// <summary>A hit that finds the hit list full pushes its oldest record out; each record leaves once and is gone, and nothing throws.</summary>
        [Fact]
        public void AFullHitListPushesItsOldestRecordOut()
        {
            StartRace();
            var names = new[] { "A", "B", "C", "D" };
            foreach (var name in names)
            {
                GameSceneController.Instance.GameUi.ProcessHitEvent(new FinishEvent(name));
            }

            var records = names.Select(name => ShownHit("Finish", name)).ToList();
            // The first has made room for the fourth; the second stays its whole time.
            EngineHost.RunFrames(35);
            Assert.False(records[0]);
            Assert.All(records.Skip(1), record => Assert.Equal(1f, record.GetComponent<CanvasGroup>().alpha));
            Assert.True(EngineHost.RunUntil(() => records.All(record => !record), 300), "Not every record left");
            EngineHost.RunFrames(50);
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
        }

        [Fact]
        public void AUfoCarriesTheLeaderAwayForItsDuration()
        {
            StartRace();
            user.transform.position = new Vector3(bots.Max(bot => bot.position.x) + 3f, 0f, 0f);

            bots[0].UseWeapon(PlayerItemType.Ufo);

            Assert.True(EngineHost.RunUntil(() => user.CurrentState.StateType == StateType.HangState, 300), "The UFO did not catch the leader");
            var caughtAt = Time.time;
            EngineHost.RunFrames(30);
            Assert.True(user.position.y > 2f, "The caught runner is not lifted");
            ShownHit("UfoHit", bots[0].Name, user.Name);
            // The catch silences the saucer's loop, whose fade-in was still to come.
            object Field(object owner, string name) => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            var loop = (AudioSource)Field(Field(Object.FindObjectOfType<Game.Items.Weapons.UfoWeapon>(), "sound"), "continuousSound");
            EngineHost.RunFrames(75);
            Assert.Equal(0f, loop.volume);
            Assert.True(EngineHost.RunUntil(() => user.CurrentState.StateType == StateType.FallState, 600), "The UFO did not let go");
            Assert.InRange(Time.time - caughtAt, user.Values.Get(Configs.PlayerParam.UfoDuration), user.Values.Get(Configs.PlayerParam.UfoDuration) + 0.5f);
        }

        /// <summary>
        /// In a race started by the weaponry's Next, a tap on the HUD's weapon button after each
        /// cooldown fires the pocket's next weapon; a tap with the pocket empty fires nothing.
        /// </summary>
        [Fact]
        public void TheHudsWeaponButtonFiresThePocketsWeaponsInTurn()
        {
            StartGame();
            user = PlayerControlTests.StartRunning(false, true);
            var pocket = Profile.Weapons.ToList();
            var used = new List<PlayerItemType>();
            user.ItemUsed += used.Add;
            var button = GameSceneController.Instance.GameUi.GetComponentInChildren<WeaponButton>().GetComponent<Button>();
            var cooldown = (int)(user.Values.Get(Configs.PlayerParam.WeaponCooldownTime) / EngineHost.FrameStep) + 1;

            foreach (var _ in pocket.Append(PlayerItemType.None))
            {
                EngineHost.RunFrames(cooldown);
                button.onClick.Invoke();
            }

            Assert.NotEmpty(pocket);
            Assert.Equal(pocket, used);
        }

        /// <summary>The disco ball makes every other runner dance; its owner gets headphones and runs on.</summary>
        [Fact]
        public void ADiscoBallMakesTheOthersDance()
        {
            StartRace();

            user.UseWeapon(PlayerItemType.DiscoBall);
            EngineHost.RunFrames(3);

            Assert.All(bots, bot => Assert.Equal(StateType.DanceState, bot.CurrentState.StateType));
            Assert.Equal(StateType.RunState, user.CurrentState.StateType);
            Assert.True(user.HasItem(PlayerItemType.ProtectiveHeadphones));
            ShownHit("DiscoBallHit", user.Name);
        }

        /// <summary>
        /// The disco ball over the user's screen stays for a disco that follows one ended early by
        /// another item, and drops again for one that starts while the last one's ball rises away.
        /// </summary>
        [Fact]
        public void EachDiscoShowsItsBallForItsWholeTime()
        {
            StartRace();
            var ball = GameSceneController.Instance.GameUi.DiscoBallImage.gameObject;
            bots[0].UseWeapon(PlayerItemType.DiscoBall);
            EngineHost.RunFrames(3);
            Assert.True(ball.activeSelf);
            var firstEnds = Time.realtimeSinceStartup + user.Values.Get(Configs.PlayerParam.DiscoBallDuration);
            user.GetActiveItem(PlayerItemType.DiscoMusic).ForceFinish(false);
            EngineHost.RunFrames(60, true);
            Assert.False(ball.activeSelf);

            bots[1].UseWeapon(PlayerItemType.DiscoBall);
            EngineHost.RunUntil(() => Time.realtimeSinceStartup > firstEnds, 500, true);
            EngineHost.RunFrames(55, true);
            Assert.True(ball.activeSelf, "The first disco's time hid the second one's ball");

            Assert.True(EngineHost.RunUntil(() => !user.HasItem(PlayerItemType.DiscoMusic), 500, true), "The second disco did not end");
            bots[2].UseWeapon(PlayerItemType.DiscoBall);
            EngineHost.RunFrames(60, true);
            Assert.True(ball.activeSelf, "The third disco's ball did not drop");
        }

        /// <summary>Angel wings take the next fall for their owner and are used up by it.</summary>
        [Fact]
        public void AngelWingsTakeTheOwnersNextFall()
        {
            StartRace();

            user.UseWeapon(PlayerItemType.AngelWings);
            EngineHost.RunFrames(2);
            Assert.True(user.HasShield);

            user.HandleCommand(new FallCommand(false));
            Assert.Equal(StateType.RunState, user.CurrentState.StateType);
            Assert.False(user.HasShield);
            ShownHit("Shield", user.Name);
        }

        /// <summary>
        /// Food on the track feeds the runner who touches it; a spring throws him up; the boost
        /// button spends the food for speed.
        /// </summary>
        [Fact]
        public void APickUpAndASpringActOnTheRunnerWhoTouchesThem()
        {
            StartRace();
            user.transform.position = new Vector3(bots.Max(bot => bot.position.x) + 3f, 0f, 0f);
            var food = new GameObject("Food");
            food.transform.position = user.position + new Vector3(3f, 0.5f, 0f);
            food.AddComponent<BoxCollider2D>().isTrigger = true;
            food.AddComponent<PhotonView>();
            food.AddComponent<FoodPickUp>().CollideWith = PlayerColliderRole.Body;

            Assert.True(EngineHost.RunUntil(() => user.Stomach.Count == 1, 120), "The food was not eaten");

            var spring = new GameObject("Spring");
            spring.transform.position = user.position + new Vector3(3f, 0.5f, 0f);
            spring.AddComponent<BoxCollider2D>().isTrigger = true;
            spring.AddComponent<SpringLevelItem>().Force = new Vector2(2f, 12f);

            Assert.True(EngineHost.RunUntil(() => user.CurrentState.StateType == StateType.JumpState, 120), "The spring did not throw the runner");
            Assert.Equal(user.CurrentHorizontalSpeed + 2f, user.CurrentState.HorizontalSpeed, 3);
            Assert.True(user.GetComponent<Base.Physics.PlayerPhysics>().Velocity.y > 10f);

            GameSceneController.Instance.GameUi.GetComponentInChildren<RunButton>().OnClick();
            Assert.Equal(0, user.Stomach.Count);
            Assert.True(user.SpeedMultiplier > 1f, "The boost did not speed the runner");
        }

        /// <summary>A mine thrown at a platform's face lands on its top, not on the face.</summary>
        [Fact]
        public void AMineLandsOnAPlatformsTopNotOnItsFace()
        {
            StartGame();
            user = PlayerControlTests.StartRunning();
            var step = new GameObject("Step") { layer = LayerMask.NameToLayer("platform") };
            step.transform.position = user.position + new Vector3(2f, 0f, 0f);
            step.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
            step.GetComponent<BoxCollider2D>().isTrigger = true;

            user.UseWeapon(PlayerItemType.ProximityMine);
            EngineHost.RunFrames(60);

            var mine = Object.FindObjectOfType<Game.Items.Weapons.ProximityMine>().transform.position;
            Assert.Equal(step.transform.position.y + 0.6f, mine.y, 2);
            Assert.InRange(mine.x, step.transform.position.x - 1.5f, step.transform.position.x + 1.5f);
        }

        /// <summary>A boost eaten after a fall lasts its full time: the end of the boost from before the fall does not cut it.</summary>
        [Fact]
        public void ABoostEatenAfterAFallLastsItsFullTime()
        {
            StartGame();
            user = PlayerControlTests.StartRunning();
            var run = GameSceneController.Instance.GameUi.GetComponentInChildren<RunButton>();
            user.Consume(new Nutrition());
            run.OnClick();
            var firstEnds = Time.time + AppConfig.GameConfig.BrainsDuration[0];

            user.HandleCommand(new FallCommand(false));
            Assert.Equal(1f, user.Stomach.Multiplier);
            Assert.True(EngineHost.RunUntil(() => user.CurrentState.StateType == StateType.RunState, 300), "The runner did not get up");
            user.Consume(new Nutrition());
            run.OnClick();
            EngineHost.RunUntil(() => Time.time > firstEnds + 0.2f, 300);
            Assert.True(user.Stomach.Multiplier > 1f, "The boost from before the fall ended the new one");
        }

        /// <summary>
        /// A Lego's bricks fall onto the floor at its owner's feet; a rival running over them is
        /// slowed until he is clear of them, and the Lego leaves its owner once all are down.
        /// </summary>
        [Fact]
        public void LegoBricksOnTheFloorSlowARivalRunningOverThem()
        {
            StartRace();
            var rival = bots[0];
            rival.transform.position = user.position - new Vector3(3f, 0f, 0f);

            user.UseWeapon(PlayerItemType.Lego);

            Assert.True(EngineHost.RunUntil(() => rival.SpeedMultiplier < 1f, 300), "The bricks did not slow the rival");
            var bricks = Object.FindObjectsOfType<Game.Items.Weapons.LegoPart>();
            Assert.Equal(5, bricks.Length);
            Assert.All(bricks, brick => Assert.Equal(0f, brick.transform.position.y, 2));
            Assert.False(user.HasItem(PlayerItemType.Lego));
            Assert.True(EngineHost.RunUntil(() => rival.SpeedMultiplier == 1f, 300), "The rival stayed slowed");
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
        }

        /// <summary>The Tobasco's flame knocks down the rival in front of its owner.</summary>
        [Fact]
        public void TobascoFlameKnocksDownTheRivalInFront()
        {
            StartRace();
            user.transform.position = new Vector3(bots.Max(bot => bot.position.x) + 3f, 0f, 0f);
            bots[0].transform.position = user.position + new Vector3(2f, 0f, 0f);

            user.UseWeapon(PlayerItemType.Tobasco);

            Assert.True(EngineHost.RunUntil(() => bots[0].CurrentState.StateType == StateType.FallState, 60), "The flame did not knock the rival down");
            ShownHit("TobascoHit", user.Name, bots[0].Name);
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
        }
    }
}
