using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Levels;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tools;
using DeadlyRun.Tutorial;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.UI.States;
using DeadlyRun.UI.States.Logic;
using DeadlyRun.UI.States.Startup;
using DeadlyRun.UI.Windows.Abstract.Menu;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 16: a new player's tutorial race on "Level0" and its steps, then the menu after it.
    /// </summary>
    public class TutorialTests : EngineTest
    {
        private static List<string> Steps() => GameAnalytics.Recorded
            .Where(e => e.Kind == "Progression" && (string)e.Values[1] == "Tutorial")
            .Select(e => (string)e.Values[2]).ToList();

        [Fact]
        public void ANewPlayerGoesThroughTheTutorialRaceToTheMenu()
        {
            StartGame();
            EngineHost.RegisterScene("Level0", typeof(TutorialLevel));
            EngineHost.RegisterScene(Location.Cemetary.ToString(), typeof(Background));
            GameAnalytics.Recorded.Clear();

            // The menu's first animation calls it for a player whose tutorial is not completed.
            MenuSceneController.Instance.LoadTutorialLevel();
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000), "The user's player did not spawn");
            var scene = GameSceneController.Instance;
            Assert.Equal("TutorialRace", scene.Race.GetType().Name);
            Assert.Equal("Level0", scene.LoadedLevel);
            Assert.Equal(new[] { PlayerItemType.Fish }, Profile.Weapons);
            var player = scene.LocalPlayer;
            // The runner's pivot is at its feet, as in its prefab.
            player.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.5f);
            var used = new List<PlayerItemType>();
            player.ItemUsed += used.Add;
            var input = scene.GetComponent<InputHandler>();
            void Tap()
            {
                input.OnJumpPressed();
                input.OnJumpReleased();
            }

            // The HUD's weapon button is hidden until the weapon step.
            var useButton = scene.GameUi.GetComponentInChildren<WeaponButton>(true).GetComponent<Button>();
            Step("JumpTutor", "JumpButton", Tap, "Jumped");
            Assert.True(Profile.Tutorial.TutorialCompleted);
            Assert.False(useButton.gameObject.activeSelf);
            Step("WeaponTutor", "UseButton", useButton.onClick.Invoke, "WeaponUsed");
            Assert.Equal(new[] { PlayerItemType.Fish }, used);
            Step("BoostTutor", "RunButton", scene.GameUi.GetComponentInChildren<RunButton>().OnClick, "Boosted");
            Step("GiftTutor", "JumpButton", Tap, "GiftTaken");
            // The gift step's own 3 s timer runs out after the jump and ends nothing again.
            EngineHost.RunFrames((int)(3f / EngineHost.FrameStep) + 1);
            Assert.True(EngineHost.RunUntil(() => Steps().Contains("Finished"), 3000), "The user's player did not finish");
            Assert.Equal(1f, Time.timeScale);

            Enter(new LoadMenuState());
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu", 500), "The menu did not come back");
            EngineHost.RunFrames(2);
            // The normal menu start-up ran: it asks for the zombie.
            Assert.True(MenuSceneController.Instance.MenuAnimator.GetBool("ZombieNotCreatedYet"));
            var createZombie = new CreateZombieState();
            Enter(createZombie);
            EngineHost.RunFrames(1);
            Object.FindObjectOfType<NextButton>().OnClick();
            Exit(createZombie);
            EngineHost.RunFrames(1);

            Assert.Equal(new[] { "Prepare", "Countdown", "Start", "JumpTutor", "Jumped", "WeaponTutor", "WeaponUsed",
                "BoostTutor", "Boosted", "GiftTutor", "GiftTaken", "Finished", "BackToMenu", "ZombieCreated" }, Steps());
            Restart();
            Assert.True(Profile.Tutorial.TutorialCompleted && Profile.Tutorial.ZombieCreated);
        }

        [Fact]
        public void ASecondPassRecordsNothingTwice()
        {
            StartGame();
            // The tutorial race's start and the first race after it, as the race scenes do.
            Profile.Tutorial.CompleteTutorialRace();
            Profile.Tutorial.StartRace();
            Profile.Tutorial.StartRace();
            foreach (var first in new[] { true, false })
            {
                if (!first)
                {
                    Restart();
                }
                GameAnalytics.Recorded.Clear();
                var menu = MenuSceneController.Instance.MenuAnimator;
                Enter(new ArenaClickedState());
                Assert.Equal(first, menu.GetBool("ShowArenaTutorial"));
                if (first)
                {
                    var arenaTutorial = new ArenaTutorialState();
                    Enter(arenaTutorial);
                    Exit(arenaTutorial);
                    Assert.False(menu.GetBool("ShowArenaTutorial"));
                }

                Enter(new CheckDailyRewards());
                Assert.Equal(first, menu.IsTriggerSet("GetDailyRewards"));

                MenuSceneController.Instance.SelectGameMode(new PracticeMode());
                MenuFlowController.Instance.SelectLevel("Level1");
                Assert.True(MenuFlowController.Instance.TryToStartRace());
                Assert.Equal(first ? new[] { "Played" } : new string[0], Steps());
                EngineHost.RunFrames(1);
            }
        }

        /// <summary>
        /// Runs until the next trigger prompts with its button on the tutorial canvas, acts, and
        /// sees the step done, the button back and then the time scale.
        /// </summary>
        private static void Step(string prompt, string button, System.Action act, string done)
        {
            Assert.True(EngineHost.RunUntil(() => Steps().Contains(prompt), 2000), $"No {prompt}: {string.Join(",", Steps())}");
            var moved = GameObject.Find(button).transform;
            Assert.Equal("TutorialCanvas", moved.parent.name);
            // The game all but stops while the prompt waits.
            EngineHost.RunFrames(50);
            Assert.InRange(Time.timeScale, 0f, 0.1f);
            act();
            Assert.True(EngineHost.RunUntil(() => Steps().Contains(done), 100), $"No {done}: {string.Join(",", Steps())}");
            Assert.Equal("Canvas", moved.parent.name);
            // Time is back to normal speed 0.3 s later.
            EngineHost.RunFrames((int)(0.3f / EngineHost.FrameStep) + 1);
            Assert.Equal(1f, Time.timeScale);
        }

        /// <summary>
        /// The tutorial level: a floor, four spawners, the four triggers on the way, a finish, the
        /// tutorial, the canvases and the jump button it moves (the weapon and boost buttons are
        /// the HUD's).
        /// </summary>
        private class TutorialLevel : MonoBehaviour
        {
            private void Awake()
            {
                PracticeRaceTests.TestLevel.Build(20f, 80f, 28f, 20f);
                Place<JumpTutorial>(4f);
                Place<WeaponTutorial>(10f);
                Place<BoostTutorial>(16f);
                Place<GiftTutorial>(22f);

                var canvas = new GameObject("Canvas");
                new GameObject("TutorialCanvas");
                new GameObject("TutorialFade").AddComponent<Image>();
                new GameObject("JumpButton").transform.SetParent(canvas.transform, false);
                new GameObject("Tutorial").AddComponent<DeadlyRun.Tutorial.Tutorial>();
            }

            private static void Place<T>(float x) where T : TutorialTrigger
            {
                var trigger = new GameObject(typeof(T).Name).AddComponent<T>();
                trigger.transform.position = new Vector3(x, 1f, 0f);
                var box = trigger.GetComponent<BoxCollider2D>();
                box.size = new Vector2(0.5f, 20f);
                box.isTrigger = true;
            }
        }

        private class Background : MonoBehaviour
        {
        }
    }
}
