/*
 * Holds the quest state that is saved and loaded as the Quests save type: the active quests, the
 * completed quests whose reward has not been claimed, how many quests are left in the stack, and
 * when the stack was last refilled.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Quests;

[Serializable]
public class PlayerQuestsSave : ISaveable<PlayerQuestsSave>
{
    public DateTime TimeOfLastStackRenewal;
    public int ItemsLeftInStack;
    public List<Quest> ActiveItems;
    public List<Quest> CompletedNotShownQuests;
    
    public ISaveable ForCloud()
    {
        return this;
    }

    public SaveType Type => SaveType.Quests;

    public PlayerQuestsSave()
    {
        // With the default MinValue time, the first day comparison sees a very large gap.
        TimeOfLastStackRenewal = DateTime.MinValue;
        ActiveItems = new List<Quest>();
        ItemsLeftInStack = 0;
        CompletedNotShownQuests = new List<Quest>();
    }
    
    public PlayerQuestsSave(List<Quest> activeQuests, List<Quest> completedNotShownQuests, int questsLeftInStack, DateTime dateTime)
    {
        // The lists are kept by reference, so the save and its caller share the same lists.
        ActiveItems = activeQuests;
        CompletedNotShownQuests = completedNotShownQuests;
        ItemsLeftInStack = questsLeftInStack;
        TimeOfLastStackRenewal = dateTime;
    }
}
