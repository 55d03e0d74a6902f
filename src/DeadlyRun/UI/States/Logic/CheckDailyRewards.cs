/*
 * On entry, decides whether the daily reward window is shown by firing GetDailyRewards or
 * SkipDailyRewards on the menu animator. Checks run in order. A DontGive profile skips. The
 * tutorial reward fires without a date check. No internet skips. Otherwise the server date is
 * fetched, and a null response or a date equal to the last rewarded one skips. Any other date is
 * stored and the reward fires.
 */
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Network;
using DeadlyRun.Network.Responses;
using DeadlyRun.Tutorial;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.UI.States.Logic
{
    public class CheckDailyRewards : ScreenState
    {
        /// <summary>
        /// Being async void, the method returns to Unity at the await, and the trigger fires only
        /// when the server replies.
        /// </summary>
        protected override async void StartState()
        {
            Debug.Log("check daily rewards...");
            if (Core.Players.Profile.Tutorial.DailyRewardState == DailyRewardState.DontGive)
            {
                Skip();
                return;
            }

            if (Core.Players.Profile.Tutorial.DailyRewardState == DailyRewardState.TutorialReward)
            {
                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine
                    .Trigger(UiTrigger.GetDailyRewards);
                Core.Players.Profile.Tutorial.GivenTutorialReward();
                return;
            }
            
            if (!AppConfig.InternetAvailable)
            {
                Skip();
                return;
            }

            var response = await ServerInterface.ServerDate();

            if (response == null || response.Date.Equals(Inventory.LastDailyRewardDate))
            {
                Skip();
                return;
            }

            Inventory.UpdateLastDailyRewardDate(response.Date);
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine
                .Trigger(UiTrigger.GetDailyRewards);
        }

        static void Skip()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine
                .Trigger(UiTrigger.SkipDailyRewards);
        }
    }
}
