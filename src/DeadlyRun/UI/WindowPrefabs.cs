/*
 * Singleton holding editor-assigned window prefabs and opening them. Each Show method builds a
 * copy through UIBuilder, five of them on the ModalWindows layer, feeds it its data and returns
 * it. The quests window stays linked to the profile: it forwards claim and skip clicks to the
 * quest store and follows its change events until it closes. The settings popup is opened on
 * PopUpWindows after the menu state machine is notified.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Quests;
using DeadlyRun.Utils;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI
{
	public class WindowPrefabs : SingletonMonoBehaviour<WindowPrefabs> {

		[SerializeField, EditorAssigned]
		private RewardWindow rewardWindow;

		/// <summary>
		/// Uses the same RewardWindow type and Init as rewardWindow but is a separate prefab.
		/// </summary>
		[SerializeField, EditorAssigned]
		private RewardWindow dailyRewardWindow;

		[SerializeField, EditorAssigned]
		private LevelUpWindow levelUpWindow;

		[SerializeField, EditorAssigned]
		private CreateZombieWindow createZombieWindow;

		[SerializeField, EditorAssigned]
		private QuestListWindow questListWindow;

		[SerializeField, EditorAssigned]
		private SettingsWindow settingsWindow;
		
		
		public RewardWindow ShowRewardWindow(List<Reward> rewards)
		{
			Debug.Log("Creating reward window");

			var window = UIBuilder.CreateWindow<RewardWindow>(rewardWindow, "ModalWindows");
			window.Init(rewards);
			return window;
		}
		
		public RewardWindow ShowDailyRewardWindow(List<Reward> rewards)
		{
			var window = UIBuilder.CreateWindow<RewardWindow>(dailyRewardWindow, "ModalWindows");
			window.Init(rewards);
			return window;
		}
		
		public LevelUpWindow ShowLevelUpWindow(List<Reward> rewards)
		{
			var window = UIBuilder.CreateWindow<LevelUpWindow>(levelUpWindow, "ModalWindows");
			window.Init(rewards);
			return window;
		}

		public CreateZombieWindow ShowCreateZombieWindow(Skeleton skeleton)
		{
			var window = UIBuilder.CreateWindow<CreateZombieWindow>(createZombieWindow, "ModalWindows");
			window.Init(skeleton);
			return window;
		}

		public QuestListWindow ShowQuestsWindow()
		{
			var window = UIBuilder.CreateWindow(questListWindow, "ModalWindows");
			window.ShowQuests(Profile.Quests.GetAllQuests());
			// A claim looks up the quest's reward in the profile and calls Get on it at once.
			window.QuestClaimed += quest => Profile.Quests.GetRewardFor(quest).Get();
			window.QuestSkipped += Profile.Quests.Skip;

			// These subscriptions run from the profile to the window. The OnClosing handler below
			// removes them; without it the profile would keep calling into a closed window.
			Profile.Quests.QuestRemoved += window.RemoveQuest;
			Profile.Quests.NewQuestArrived += window.AddNewQuest;
			Profile.Quests.NoMoreQuests += window.ShowNoMoreQuests;

			window.OnClosing.AddListener(() =>
			{
				Profile.Quests.QuestRemoved -= window.RemoveQuest;
				Profile.Quests.NewQuestArrived -= window.AddNewQuest;
				Profile.Quests.NoMoreQuests -= window.ShowNoMoreQuests;
			});

			return window;
		}

		public SettingsWindow ShowSettingsWindow()
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowCustomPopUp();
			return UIBuilder.CreatePopUpWithBackButton(settingsWindow, true, "PopUpWindows");
		}

	}
}
