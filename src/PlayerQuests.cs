using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeadlyRun;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Quests;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using UnityEngine;
using Utils;

public class PlayerQuests
{
    public event Action<Quest> NewQuestArrived = a => { };
    public event Action NoMoreQuests = () => { };
    public event Action<Quest> QuestRemoved = a => { };
    public event Action<Quest> QuestCompleted = a => { };
    public event Action<Quest, Reward> QuestGotReward = (a, b) => { };

    private List<Quest> ActiveQuests = new List<Quest>();
    private List<Quest> CompletedNotShownQuests = new List<Quest>();
    private int questsLeftInStack;
    private DateTime timeOfLastStackRenewal;
    private int maxStackCount = 3;

    protected PlayerQuests()
    {
    }

    public static bool IsQuestsAvailable => GameSceneController.Instance.GameMode.ShouldTrackQuests
                                            && Profile.Tutorial.ShowQuestsButton != DeadlyRun.Tutorial.ShowElementType.Hide;

    public bool HasNotRewardedQuests => CompletedNotShownQuests.Any();

    public static async Task<PlayerQuests> Load()
    {
        PlayerQuests quests = new PlayerQuests();

        PlayerQuestsSave save = await SaveController.TryLoadFromCloud<PlayerQuestsSave>(SaveType.Quests);
#if UNITY_IOS || UNITY_ANDROID
        Debug.Log("quests loaded");
        quests.ActiveQuests = save.ActiveItems;
        quests.questsLeftInStack = save.ItemsLeftInStack;
        quests.timeOfLastStackRenewal = save.TimeOfLastStackRenewal;
        quests.CompletedNotShownQuests = save.CompletedNotShownQuests;
        quests.Refresh();
        foreach (Quest quest in quests.ActiveQuests)
        {
            quest.Completed += quests.QuestOnCompleted;
        }
#endif
        return quests;
    }

    private void Refresh()
    {
        DateTime currentTime = DateTime.Now;

        int timeGap = (currentTime.Date - timeOfLastStackRenewal.Date).Days;
        if (currentTime.Date != timeOfLastStackRenewal.Date && timeGap > 0)
        {
            questsLeftInStack = Mathf.Min(questsLeftInStack + timeGap * 3, maxStackCount);
            timeOfLastStackRenewal = currentTime;
        }


        int questsCount = ActiveQuests.Count + CompletedNotShownQuests.Count;
        if (questsCount < 3 && questsLeftInStack > 0)
        {
            Coroutiner.StartGlobalCoroutine(CreateNewQuests(Mathf.Min(questsLeftInStack, 3 - questsCount)));
        }

        if (questsLeftInStack == 0 && questsCount == 0)
        {
            NoMoreQuests.Invoke();
        }
    }

    private IEnumerator CreateNewQuests(int count)
    {
        yield return null;
        for (int i = 0; i < count; i++)
        {
            CreateNewQuest();
            yield return null;
        }

        Save();
    }

    private void CreateNewQuest()
    {
        Quest newQuest = GetRandomQuest();
        ActiveQuests.Add(newQuest);
        newQuest.Completed += QuestOnCompleted;
        NewQuestArrived.Invoke(newQuest);
        questsLeftInStack--;
    }

    private Quest GetRandomQuest()
    {
        Quest quest = null;
        while (quest == null)
        {
            int randomTier = GetRandomNotPresentTier();
            quest = Quest.CreateRandomQuest(randomTier);
            if (ActiveQuests.Any(quest1 => quest1.HasSameTypeAs(quest)))
            {
                quest = null;
            }
        }

        return quest;
    }

    private void QuestOnCompleted(Quest quest)
    {
        ActiveQuests.Remove(quest);
        CompletedNotShownQuests.Add(quest);
        QuestCompleted.Invoke(quest);
        GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnQuestComplete();
        Save();
    }

    public Reward GetRewardFor(Quest quest)
    {
        CompletedNotShownQuests.Remove(quest);

        Reward reward = new CurrencyReward(CurrencyType.CoinZ, quest.Reward, Analytics.CurrencyItemType.Quest);

        QuestRemoved.Invoke(quest);

        Refresh();

        return reward;
    }

    public void Save()
    {
        SaveController.Save(new PlayerQuestsSave(ActiveQuests, CompletedNotShownQuests, questsLeftInStack, timeOfLastStackRenewal), true);
    }

    public virtual void AddWeaponUsage(PlayerItemType item)
    {
        ActiveQuests.ToList().ForEach(quest => quest.AddWeaponUsage(item));
    }

    public virtual void Jump()
    {
        ActiveQuests.ToList().ForEach(quest => quest.Jump());
    }

    public virtual void StartRace()
    {
        ActiveQuests.ToList().ForEach(quest => quest.StartRace());
    }

    public virtual void FinishRace(int place)
    {
        ActiveQuests.ToList().ForEach(quest => quest.FinishRace(place));
    }

    public virtual void FailRace()
    {
        ActiveQuests.ToList().ForEach(quest => quest.FailRace());
    }

    public virtual void Fall(bool isObstacle)
    {
        ActiveQuests.ToList().ForEach(quest => quest.Fall(isObstacle));
    }

    public virtual void UseEnergy()
    {
        ActiveQuests.ToList().ForEach(quest => quest.UseEnergy());
    }

    public virtual void UseJerk()
    {
        ActiveQuests.ToList().ForEach(quest => quest.UseJerk());
    }

    public void Move(Vector3 vector3)
    {
        ActiveQuests.ToList().ForEach(quest => quest.Move(vector3));
    }

    public List<Quest> GetAllQuests()
    {
        return CompletedNotShownQuests.Union(ActiveQuests).ToList();
    }

    public void Skip(Quest quest)
    {
        ActiveQuests.Remove(quest);
        Save();

        QuestRemoved.Invoke(quest);

        Refresh();
    }


    public int GetRandomNotPresentTier()
    {
        var allTiers = ActiveQuests.Select(quest => quest.Tier);
        var notPresent = new[] {0, 1, 2}.Except(allTiers).ToList();
        return notPresent.Any() ? notPresent[UnityEngine.Random.Range(0, notPresent.Count)] : 0;
    }
}
