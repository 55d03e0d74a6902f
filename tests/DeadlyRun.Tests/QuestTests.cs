/*
 * Checks quest progress fed by practice races and by direct Profile.Quests calls, claiming and
 * skipping through the QuestListWindow, and quests and progress surviving a save and a restart.
 * StartWithQuests writes a PlayerQuestsSave and restarts the game on the same PlayerPrefs file, so
 * the profile loads exactly the given quests and stack. Reflection reaches the JumpNTimesPerRun
 * type and the HUD's private pop-up text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Quests;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 13: quests fed by races, claimed, skipped, saved.
    /// </summary>
    public class QuestTests : EngineTest
    {
        /// <summary>
        /// The type is looked up by its full name in Quest's assembly and created through
        /// Activator.
        /// </summary>
        private static readonly Type JumpPerRun = typeof(Quest).Assembly.GetType("DeadlyRun.Quests.JumpNTimesPerRun");

        /// <summary>Starts the game on a quest save holding the given quests and stack.</summary>
        private void StartWithQuests(int leftInStack, params Quest[] active)
        {
            StartGame();
            EngineHost.RunFrames(10);
            SaveController.Save(new PlayerQuestsSave(active.ToList(), new List<Quest>(), leftInStack, DateTime.Now), false);
            EngineHost.RunFrames(1);
            // Restarting makes the profile load the save written above, instead of the quests it
            // had.
            Restart();
        }

        /// <summary>
        /// Single throws unless exactly one active quest has that type.
        /// </summary>
        private static Quest Find(Type type) => Profile.Quests.GetAllQuests().Single(quest => quest.GetType() == type);

        [Fact]
        public void ARacesJumpsCompleteAJumpQuestAndThePerRunCountStartsAgainEachRun()
        {
            StartWithQuests(0, new JumpNTimes(0), (Quest)Activator.CreateInstance(JumpPerRun, 0));
            Profile.Tutorial.QuestButtonClick();
            var completed = new List<Quest>();
            Profile.Quests.QuestCompleted += completed.Add;

            // After 19 jumps the quest shows 81 left, so its target is 100.
            RunRace(19);
            Assert.Equal("81", Find(typeof(JumpNTimes)).LeftToDoValue);
            Assert.Empty(completed);

            // 19 jumps again do not make 20 in a run; the 20th does, and the total reaches 100. The HUD's
            // pop-up shows each with its number; this handler comes after the HUD's, so it reads its text.
            var shown = new List<string>();
            // The jumps are 19, then 19, then 62 in the same race, for 100 in all; the per-run
            // quest reaches 20 on this race's 20th jump.
            RunRace(19, () =>
            {
                Assert.Empty(completed);
                // questPopUpText is private, so it is read through reflection.
                var text = (Text)typeof(GameUIView).GetField("questPopUpText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSceneController.Instance.GameUi);
                Profile.Quests.QuestCompleted += quest => shown.Add(text.text);
            }, 62);
            // The per-run quest completes first, at 39 jumps in all, and the total quest completes
            // at 100.
            Assert.Equal(new[] { JumpPerRun, typeof(JumpNTimes) }, completed.Select(quest => quest.GetType()));
            Assert.Equal(new[] { "Jump <color=#ffffffff>20</color> times in a single race", "Jump <color=#ffffffff>100</color> times" }, shown);
            // Both quests are completed but not yet claimed.
            Assert.True(Profile.Quests.HasNotRewardedQuests);
        }

        [Fact]
        public void SkippingAndClaimingReplaceAQuestWhileTheStackLastsAndOnlyACompletedQuestIsClaimedOnce()
        {
            StartWithQuests(1, new JumpNTimes(0), new UseJerkNTimes(0), new SpendNEnergy(0));
            var state = new QuestsModalWindowState();
            Enter(state);
            var window = UnityEngine.Object.FindObjectOfType<QuestListWindow>();
            Assert.Equal(3, window.Quests.Count);

            // A skipped quest gives way to the last one of the stack.
            var skipped = Find(typeof(UseJerkNTimes));
            var jumps = Find(typeof(JumpNTimes));
            // The stack's next quest is drawn at random: a fixed seed keeps it away from jumps.
            UnityEngine.Random.seed = 7;
            window.Skip(skipped);
            EngineHost.RunFrames(5);
            Assert.Equal(3, window.Quests.Count);
            Assert.DoesNotContain(window.Quests, quest => ReferenceEquals(quest, skipped));
            // The stack's quest may not be a second Jump quest beside the one kept.
            Assert.DoesNotContain(window.Quests, quest => quest.GetType().Name.StartsWith("Jump") && quest != jumps);

            // Only a completed quest can be claimed, and it pays its reward once; the stack is empty, so
            // none takes its place.
            var coins = Profile.Wallet.GetAmount(CurrencyType.CoinZ);
            // Claiming before completion changes nothing: the list keeps 3 quests.
            window.Claim(jumps);
            Assert.Equal(3, window.Quests.Count);
            for (var i = 0; i < 100; i++)
            {
                Profile.Quests.Jump();
            }
            Assert.True(Profile.Quests.HasNotRewardedQuests);
            window.Claim(jumps);
            // The second claim pays nothing, as the coin check below shows.
            window.Claim(jumps);
            EngineHost.RunFrames(5);
            Assert.Equal(coins + jumps.Reward, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.False(Profile.Quests.HasNotRewardedQuests);
            // The skip emptied the stack, so the claimed quest leaves a gap.
            Assert.Equal(2, window.Quests.Count);
            // The window lists the same quests as the profile, in the same order.
            Assert.Equal(window.Quests, Profile.Quests.GetAllQuests());
            Exit(state);
        }

        [Fact]
        public void TheQuestsAndTheirProgressSurviveASaveAndALoad()
        {
            var jerks = new UseJerkNTimes(1);
            StartWithQuests(2, new JumpNTimes(0), jerks, (Quest)Activator.CreateInstance(JumpPerRun, 2));
            // 30 jumps leave 70, as asserted after the restart.
            for (var i = 0; i < 30; i++)
            {
                Profile.Quests.Jump();
            }
            // One quest completed, not yet rewarded.
            for (var i = 0; i < jerks.N; i++)
            {
                Profile.Quests.UseJerk();
            }
            // Type, tier, completion and what is left form a snapshot that is compared in order
            // after the restart.
            var before = Profile.Quests.GetAllQuests().Select(quest => (quest.GetType(), quest.Tier, quest.IsCompleted, quest.LeftToDoValue)).ToList();
            Profile.SaveAll();
            EngineHost.RunFrames(1);

            Restart();
            Assert.Equal(before, Profile.Quests.GetAllQuests().Select(quest => (quest.GetType(), quest.Tier, quest.IsCompleted, quest.LeftToDoValue)));
            Assert.Equal("70", Find(typeof(JumpNTimes)).LeftToDoValue);
            Assert.True(Profile.Quests.HasNotRewardedQuests);
        }

        /// <summary>The weapon types a quest has already counted are saved with it, so after a load they count no more.</summary>
        [Fact]
        public void ADifferentWeaponsQuestRemembersTheTypesItCountedAcrossALoad()
        {
            StartWithQuests(0, new UseNDifferentWeapons(0));
            Profile.Quests.AddWeaponUsage(Game.Items.PlayerItems.PlayerItemType.Fish);
            Profile.Quests.AddWeaponUsage(Game.Items.PlayerItems.PlayerItemType.Lego);
            Profile.SaveAll();
            EngineHost.RunFrames(1);

            Restart();
            // After the load, Fish has already been counted, so it does not count again and 1 type
            // is still needed.
            Profile.Quests.AddWeaponUsage(Game.Items.PlayerItems.PlayerItemType.Fish);
            Assert.Equal("1", Find(typeof(UseNDifferentWeapons)).LeftToDoValue);
            Assert.False(Find(typeof(UseNDifferentWeapons)).IsCompleted);
        }

        /// <summary>A practice race that tracks quests, with the user's jumps between checks.</summary>
        private static void RunRace(int jumps, Action check = null, int moreJumps = 0)
        {
            PracticeRaceTests.StartPracticeRace(new QuestRace());
            Assert.True(EngineHost.RunUntil(() => GameSceneController.Instance?.Race?.UserPlayer != null, 1000), "The user's player did not spawn");
            var race = GameSceneController.Instance.Race;
            // The handlers are added once the race exists but before it starts.
            bool started = false, finished = false;
            race.Started += () => started = true;
            race.LocalPlayerFinished += (place, time) => finished = true;
            Assert.True(EngineHost.RunUntil(() => started, 1000), "The race did not start");
            // One frame runs after the start before the jumps.
            EngineHost.RunFrames(1);
            for (var i = 0; i < jumps; i++)
            {
                // Every call counts as one jump for quests, even within one frame.
                race.UserPlayer.MakeJump(true);
            }
            check?.Invoke();
            for (var i = 0; i < moreJumps; i++)
            {
                race.UserPlayer.MakeJump(true);
            }
            Assert.True(EngineHost.RunUntil(() => finished, 3000), "The user's player did not finish");
            Enter(new LoadMenuState());
            // The second condition uses Unity's bool conversion, so it waits until the menu
            // controller exists.
            Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "MainMenu" && MenuSceneController.Instance, 500));
            EngineHost.RunFrames(2);
        }

        /// <summary>
        /// Listing IGameMode again re-implements the interface, so calls through it reach this new
        /// ShouldTrackQuests instead of the hidden PracticeMode one.
        /// </summary>
        private class QuestRace : PracticeMode, IGameMode
        {
            public new bool ShouldTrackQuests => true;
        }
    }
}
