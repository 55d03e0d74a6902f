/*
 * Wraps the menu Animator so UI code drives screen flow through named calls. Triggers fire
 * one-shot transitions, while bools and an integer hold conditions that the animator graph reads.
 * Every parameter name is the ToString of a UiTrigger or UiParam value, so each name must match a
 * parameter in the animator controller. Screen states reset pending triggers on entry. The
 * constructor subscribes to level-ups, so a profile level-up raises the level-up flag.
 */
using System;
using System.Linq;
using Analytics;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Quests;
using UnityEngine;
using UnityEngine.Analytics;

namespace DeadlyRun.UI.States
{
    public class MenuStateMachine
    {
        /// <summary>
        /// The animator whose parameters this class sets, given once to the constructor.
        /// </summary>
        private readonly Animator animator;
        public MenuStateMachine(Animator animator)
        {
            this.animator = animator;
            // Each profile level-up now raises NotYetRewardedForLevelup through OnLevelUp.
            Level.LevelUp += OnLevelUp;
        }

        public void OnPracticeClicked()
        {
            animator.SetTrigger(UiTrigger.PracticeClicked.ToString());
        }

        public void OnRaceClicked()
        {
            animator.SetTrigger(UiTrigger.RaceClicked.ToString());
        }

        public void OnBackClicked()
        {
            animator.SetTrigger(UiTrigger.BackClicked.ToString());
        }

        public void OnNextClicked()
        {
            animator.SetTrigger(UiTrigger.NextClicked.ToString());
        }

        /// <summary>
        /// Clears every UiTrigger, so a trigger that no transition consumed cannot fire a later
        /// one; ScreenState calls this on each state entry.
        /// </summary>
        public void ResetTriggers()
        {
            foreach (var trigger in Enum.GetValues(typeof(UiTrigger))
                .Cast<UiTrigger>())
            {
                animator.ResetTrigger(trigger.ToString());
            }
        }
        
        /// <summary>
        /// Clears one trigger and leaves the others pending.
        /// </summary>
        public void ResetTrigger(UiTrigger trigger)
        {
            animator.ResetTrigger(trigger.ToString());
        }

        public void OnOutsideClick()
        {
            animator.SetTrigger(UiTrigger.OutsideClick.ToString());
        }

        public void OnEnergyClicked()
        {
            Debug.Log("On Energy clicked");
            animator.SetTrigger(UiTrigger.EnergyClicked.ToString());
        }

        public void OnEscPressed()
        {
            animator.SetTrigger(UiTrigger.EscPressed.ToString());
        }

        /// <summary>
        /// PopupDefaultState sets PopupShown when leaving its state and clears it when returning.
        /// </summary>
        public void OnPopupShow()
        {
            animator.SetBool(UiParam.PopupShown.ToString(), true);
            
        }

        public void OnPopupHide()
        {
            animator.SetBool(UiParam.PopupShown.ToString(), false);
        }

        /// <summary>
        /// ModalWindowShown follows the same pattern, driven by DefaultModalWindowState.
        /// </summary>
        public void OnModalWindowShow()
        {
            animator.SetBool(UiParam.ModalWindowShown.ToString(), true);
        }

        public void OnModalWindowHide()
        {
            animator.SetBool(UiParam.ModalWindowShown.ToString(), false);
        }

        /// <summary>
        /// Any currency other than CoinZ maps to the teeth bank; for example, CurrencyType.Teeth
        /// fires TeethBankClicked.
        /// </summary>
        public void OnBankClicked(CurrencyType currency)
        {
            var trigger = currency == CurrencyType.CoinZ ? UiTrigger.CoinsBankClicked : UiTrigger.TeethBankClicked;
            animator.SetTrigger(trigger.ToString());
        }

        public void OnKeyClicked()
        {
            animator.SetTrigger(UiTrigger.KeyClicked.ToString());
        }

        public void OnQuestsClicked()
        {
            animator.SetTrigger(UiTrigger.QuestsClicked.ToString());
        }

        public void OnBoostersClicked()
        {
            animator.SetTrigger(UiTrigger.BoostersClicked.ToString());
        }

        public void OnCustomizeClicked()
        {
            animator.SetTrigger(UiTrigger.CustomizeClicked.ToString());
        }

        /// <summary>
        /// Stored as the enum's integer value.
        /// </summary>
        public void SetGameMode(RaceType type)
        {
            animator.SetInteger(UiParam.GameMode.ToString(), (int)type);
        }

        /// <summary>
        /// Seeds three condition flags from the saved profile: unclaimed quests, an unclaimed
        /// level-up reward, and a zombie not yet created.
        /// </summary>
        public void InitMenuStartUp()
        {
            animator.SetBool(UiParam.HasNotRewardedQuests.ToString(), Core.Players.Profile.Quests.HasNotRewardedQuests);
            animator.SetBool(UiParam.NotYetRewardedForLevelup.ToString(), Level.NotYetRewardedForLevelUp);
            animator.SetBool(UiParam.ZombieNotCreatedYet.ToString(), !Core.Players.Profile.Tutorial.ZombieCreated);
        }

        public void OnQuestComplete()
        {
            animator.SetBool(UiParam.HasNotRewardedQuests.ToString(), true);
        }

        /// <summary>
        /// The level number is ignored and only the flag is raised; LevelUpState clears it through
        /// OnLevelUpRewardGot.
        /// </summary>
        public void OnLevelUp(int level)
        {
            animator.SetBool(UiParam.NotYetRewardedForLevelup.ToString(), true);
        }

        public void OnLevelUpRewardGot()
        {
            animator.SetBool(UiParam.NotYetRewardedForLevelup.ToString(), false);
        }

        public void SetAnimationIsOverTrigger()
        {
            animator.SetTrigger(UiTrigger.AnimationIsOver.ToString());
        }

        public void OnMainMenuLoaded()
        {
            animator.SetTrigger(UiTrigger.MenuSceneLoaded.ToString());
        }

        public void SetTutorialRace(bool value)
        {
            animator.SetBool(UiParam.IsTutorialRace.ToString(), value);
        }

        /// <summary>
        /// Only non-tutorial races set ReturnToLevelSelection, and this class never clears it.
        /// </summary>
        public void OnRaceComplete()
        {
            if (!Core.Players.Profile.Tutorial.IsTutorialRace)
            {
                animator.SetBool(UiParam.ReturnToLevelSelection.ToString(), true);
            }
        }

        public void OnChestClicked()
        {
            animator.SetTrigger(UiTrigger.ChestClicked.ToString());
        }

        public void OnArenaClicked()
        {
            animator.SetTrigger(UiTrigger.ArenaClicked.ToString());
        }

        public void OnExitClicked()
        {
            animator.SetTrigger(UiTrigger.ExitClicked.ToString());
        }

        public void OnRaceStarted()
        {
            animator.SetTrigger(UiTrigger.StartRace.ToString());
        }

        /// <summary>
        /// ArenaClickedState and RaceClickedState turn this on; the menu and practice states turn
        /// it off.
        /// </summary>
        public void SetRandomLevel(bool on)
        {
            animator.SetBool(UiParam.IsRandomLevel.ToString(), on);
        }

        public void SetLoadLevel()
        {
            animator.SetTrigger(UiTrigger.LoadLevel.ToString());
        }

        public void SetShowArenaTutorial(bool val)
        {
            animator.SetBool(UiParam.ShowArenaTutorial.ToString(), val);
        }

        /// <summary>
        /// Set true by RaceState and false by the menu, start-up and zombie creation states.
        /// </summary>
        public void SetIsRace(bool val)
        {
            animator.SetBool(UiParam.IsRace.ToString(), val);
        }

        public void ShowCustomPopUp()
        {
            Debug.Log("Skip quest");
            animator.SetTrigger(UiTrigger.ShowCustomPopUp.ToString());
        }

        /// <summary>
        /// Generic setter for triggers without a dedicated method, such as the daily reward
        /// triggers fired by CheckDailyRewards.
        /// </summary>
        public void Trigger(UiTrigger trigger)
        {
            animator.SetTrigger(trigger.ToString());
        }

        /// <summary>
        /// RaceState turns this off when a race starts.
        /// </summary>
        public void SetModalWindowsEnabled(bool value)
        {
            animator.SetBool(UiParam.ModalWindowsEnabled.ToString(), value);
        }
    }
}
