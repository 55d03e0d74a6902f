/*
 * Modal state for the quest list. On entry it shows the fade, restores Next, highlights the Quests
 * label, and fills the window with all profile quests. It then links the window and the quest
 * service both ways: window events claim or skip quests, and service events add, remove or end
 * quests in the window. On exit the service events are unsubscribed before the base class closes
 * the window, so the service stops calling into it.
 */
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.UI.Windows.Abstract;
using static DeadlyRun.UI.Windows.Abstract.ObjectsPanel;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class QuestsModalWindowState : ModalWindowScreen
    {
        private QuestListWindow window;

        protected override Window InitWindow()
        {
            MenuFlowController.ShowFade();
            MenuFlowController.RestoreNextButton();
            MenuFlowController.Highlight(LabelHighlightType.Quests);
            
            window = MenuFlowController.ShowQuestsWindow();

            window.ShowQuests(Core.Players.Profile.Quests.GetAllQuests());

            window.QuestClaimed += quest => Core.Players.Profile.Quests.GetRewardFor(quest).Get();
            window.QuestSkipped += Core.Players.Profile.Quests.Skip;

            Core.Players.Profile.Quests.QuestRemoved += window.RemoveQuest;
            Core.Players.Profile.Quests.NewQuestArrived += window.AddNewQuest;
            Core.Players.Profile.Quests.NoMoreQuests += window.ShowNoMoreQuests;
            
            return window;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Core.Players.Profile.Quests.QuestRemoved -= window.RemoveQuest;
            Core.Players.Profile.Quests.NewQuestArrived -= window.AddNewQuest;
            Core.Players.Profile.Quests.NoMoreQuests -= window.ShowNoMoreQuests;
            base.OnStateExit(animator, stateInfo, layerIndex);
            MenuFlowController.Unhighlight(LabelHighlightType.Quests);
        }
    }
}
