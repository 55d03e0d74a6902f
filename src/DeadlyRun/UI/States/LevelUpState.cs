/*
 * Window state for a level-up. It builds the rewards for reaching the profile's current level and
 * shows them with the Next button. On exit it clears the animator's level-up flag and grants each
 * reward. It then marks the level as rewarded, saves it and flags new clothes before the window
 * closes.
 */
using System.Collections.Generic;
using System.Linq;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.UI.Windows.Abstract;
using Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class LevelUpState : WindowScreen
    {
        private List<Reward> rewards;
        protected override Window InitWindow()
        {
            MenuFlowController.ShowNextButton();

            rewards = RewardHelper.CreateRewardsForGettingTo(Level.Level).ToList();
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowLevelUpWindow(rewards);
        }


        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MenuFlowController.MenuStateMachine.OnLevelUpRewardGot();

            rewards.ForEach(reward => reward.Get());

            Level.RewardedForLevelUp = true;
            Level.Save();

            Core.Players.Profile.Data.HasNewClothes = true;
         
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
