/*
 * Window state that shows the rewards queued in the profile's reward stack. It logs them on entry
 * and exit, and on exit grants each one and then cleans up the stack.
 */
using System.Collections.Generic;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.UI.Windows.Abstract;
using Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class RewardsWindowsState : WindowScreen
    {
        private List<Reward> rewards;

        protected override Window InitWindow()
        {
            rewards = Core.Players.Profile.Data.RewardsStack;
            UnityEngine.Debug.Log($"Rewards: {rewards.AsString()}");
            return SingletonMonoBehaviour<WindowPrefabs>.Instance.ShowRewardWindow(rewards);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            UnityEngine.Debug.Log($"exiting reward state");
            UnityEngine.Debug.Log($"Rewards to get: {rewards.AsString()}");
            rewards.ForEach(reward => reward.Get());

            // The stack is cleaned only after every reward in it has been granted.
            Core.Players.Profile.Data.CleanUpRewardsStack();
            
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
