using System;
using System.Collections.Generic;
using DeadlyRun.Quests;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// Lists the player's quests. Claim and skip only raise events: the owner grants the reward or
    /// skips the quest, and the quest list then reports removed and new quests back here.
    /// </summary>
    public class QuestListWindow : Window
    {
        public event Action<Quest> QuestClaimed = quest => { };
        public event Action<Quest> QuestSkipped = quest => { };

        [SerializeField, EditorAssigned] private GameObject noMoreQuests;

        private readonly List<Quest> quests = new List<Quest>();

        public IList<Quest> Quests => quests.AsReadOnly();

        public void ShowQuests(List<Quest> all)
        {
            quests.Clear();
            quests.AddRange(all);
            noMoreQuests.SetActive(quests.Count == 0);
        }

        public void AddNewQuest(Quest quest)
        {
            quests.Add(quest);
            noMoreQuests.SetActive(false);
        }

        public void RemoveQuest(Quest quest)
        {
            quests.Remove(quest);
        }

        public void ShowNoMoreQuests()
        {
            noMoreQuests.SetActive(true);
        }

        [UsedImplicitly]
        public void Claim(Quest quest)
        {
            // Only a completed quest still listed here is claimed; the owner's QuestRemoved then takes it
            // off the list, so it pays once.
            if (quest.IsCompleted && quests.Contains(quest))
            {
                QuestClaimed(quest);
            }
        }

        [UsedImplicitly]
        public void Skip(Quest quest)
        {
            QuestSkipped(quest);
        }
    }
}
