/*
 * Window state that shows the fade and the Next button, builds the daily reward list, and shows it
 * in the daily reward window.
 */
using System.Collections.Generic;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.UI.Windows.Abstract;
using Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class DailyRewardsState : WindowScreen
    {
        private List<Reward> rewards;

        protected override Window InitWindow()
        {
            MenuFlowController.ShowFade();
            MenuFlowController.ShowNextButton();

            rewards = RewardHelper.CreateDailyReward();
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowDailyRewardWindow(rewards);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Rewards are granted on any exit from this state, before the base class closes the
            // window.
            rewards.ForEach(reward => reward.Get());
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
