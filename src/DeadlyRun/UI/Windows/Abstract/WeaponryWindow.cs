/*
 * Weapon lottery window shown before a match. Balls are pushed around a lottery area while one
 * weapon per slot is drawn, and after the roll the draws are revealed in the slots. Init unlocks
 * the active slots plus one slot that a finished ad can unlock, then starts the first roll.
 * Rerolls are free or paid, redraw with a fresh seed and are reported to analytics. On Next a race
 * start is attempted, any running roll is finished, and the draws, minus the ad slot's unless it
 * was unlocked, become Profile.Weapons.
 */
using System;
using System.Collections.Generic;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Data;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tools;
using DeadlyRun.UI.Components;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using AdController = DeadlyRun.Tools.AdController;
using Extensions = DeadlyRun.Tools.Extensions;
using PlayerItemType = DeadlyRun.Game.Items.PlayerItems.PlayerItemType;
using Wallet = DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class WeaponryWindow : Window
    {
        /// <summary>
        /// Drawn weapons in slot order; after Roll it holds activeSlots + 1 entries, the last one
        /// for the ad slot.
        /// </summary>
        private readonly List<PlayerItemType> chosen = new List<PlayerItemType>();

        private int activeSlots;
        /// <summary>
        /// Set once a rewarded ad finishes; decides whether the last draw is kept on Next.
        /// </summary>
        private bool additionalSlot;

        [UsedImplicitly, SerializeField, EditorAssigned] private List<Rigidbody2D> balls;
        [UsedImplicitly, SerializeField, EditorAssigned] private RerollButton rerollButton;

        private int currentRerollsCount = 0;
        private Tween delayedCall;
        private readonly float RollTime = 3f;
        private readonly float SwitchTime = 0.3f;

        [UsedImplicitly, SerializeField, EditorAssigned] private List<Sprite> images;
        [UsedImplicitly, SerializeField, EditorAssigned] private LotteryForce lottery;
        [UsedImplicitly, SerializeField, EditorAssigned] private Text rerollPrice;

        [UsedImplicitly, SerializeField, EditorAssigned] private List<WeaponSlot> slots;
        [UsedImplicitly, SerializeField, EditorAssigned] private GameObject tipLabel; 

        /// <summary>
        /// Requires slots to have more than activeSlots entries: with 2 active slots, slots 0 and 1
        /// are unlocked and slot 2 becomes the ad slot.
        /// </summary>
        public void Init(int activeSlots)
        {
            this.activeSlots = activeSlots;

            for (var i = 0; i < activeSlots; i++)
            {
                slots[i].Unlock();
            }

            slots[activeSlots].Unlock();
            slots[activeSlots].ActivateAd();

            var availWeapons = Profile.Inventory.CurrentlyAvailableWeapons;

            foreach (var ball in balls)
            {
                // Ball images are random picks per ball; an exception on one ball is logged and
                // the other balls still get their images.
                try
                {
                    // images is indexed by the PlayerItemType value, so its order must match the
                    // enum.
                    ball.transform.GetChild(0).GetComponent<Image>().sprite =
                        images[(int) availWeapons.RandomElement()];
                }
                catch (Exception exc)
                {
                    Debug.LogException(exc);
                }
            }

            rerollPrice.text = GameValues.RerollCost(Profile.Level.Level).ToString();

            Roll();
            tipLabel.SetActive(Profile.Tutorial.ShowRerollTip);
        }

        private void Roll()
        {
            balls.ForEach(ball => LotteryForce.PushBall(ball, 15, 300));

            rerollButton.HideText();
            lottery.gameObject.SetActive(true);
            // StopRolling runs after RollTime (3 s) unless OnClick ends the roll earlier; the
            // delayed call of a roll still running is killed first.
            delayedCall?.Kill();
            delayedCall = DOVirtual.DelayedCall(RollTime, StopRolling);

            chosen.Clear();
            var availableWeapons = Profile.Inventory.CurrentlyAvailableWeapons;

            // With the same available weapons, the same profile seed always gives the same draws;
            // MakeReroll refreshes the seed first so a reroll can differ.
            UnityEngine.Random.seed = Profile.Data.RandomSeed;

            // The <= draws one extra weapon for the ad slot, e.g. activeSlots 2 gives three draws.
            for (var i = 0; i <= activeSlots; i++)
            {
                var index = UnityEngine.Random.Range(0, availableWeapons.Count);
                var next = availableWeapons[index];
                chosen.Add(next);
            }
        }

        private void StopRolling()
        {
            // Clearing delayedCall marks the roll as over, so later OnClick calls do nothing.
            delayedCall = null;
            rerollButton.SetText(GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.RerollsAreFree);
            lottery.gameObject.SetActive(false);
            for (var i = 0; i <= activeSlots; i++)
            {
                // Passes 0.1 + 0.2 * i to each slot, giving 0.1, 0.3 and 0.5 for slots 0 to 2.
                slots[i].Show(images[(int) chosen[i]], 0.1f + 0.2f * i);
            }
        }

        [UsedImplicitly]
        public void OnClick()
        {
            // Acts only while a roll is running; the pending call is killed so StopRolling does
            // not run a second time.
            if (delayedCall != null)
            {
                delayedCall.Kill();
                StopRolling();
            }
        }

        [UsedImplicitly]
        public void ShowAd()
        {
            AdController.ShowAd(HandleAdResult);
        }

        private void HandleAdResult(ShowResult result)
        {
            Debug.Log($"Show result: {result}");
            // Only a finished ad unlocks the extra slot, while the analytics event is sent for
            // every result.
            if (result == ShowResult.Finished)
            {
                slots[activeSlots].AnimateAdBlock();
                additionalSlot = true;
            }
            An.UnlockAdditionalSlot(activeSlots, UnlockSource.WatchAd,
                result == ShowResult.Failed ? UnlockResult.AddNotShowed : UnlockResult.Success);
        }

        [UsedImplicitly]
        public void Reroll()
        {
            var res = false;
            // Free rerolls skip the wallet; otherwise BuyReroll must succeed, and on failure
            // nothing is rerolled. The analytics event is sent in every case, with res telling
            // whether a reroll happened and the count already including it.
            if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.RerollsAreFree)
            {
                MakeReroll();
                res = true;
            }
            else if (Profile.Wallet.BuyReroll() == Wallet.BuyResult.Successful)
            {
                MakeReroll();
                res = true;
            }

            An.RerollAction(Profile.Wallet.GetAmount(Wallet.CurrencyType.CoinZ), currentRerollsCount,
                additionalSlot, res);
        }

        private void MakeReroll()
        {
            currentRerollsCount++;
            // Slots are reset before the new roll so earlier reveals are cleared before new draws
            // appear.
            slots.ForEach(slot => slot.Reset());
            Profile.Data.RefreshSeed();
            Roll();
        }

        /// <summary>
        /// Left empty, so back has no effect in this window.
        /// </summary>
        public override void OnBackAction()
        {
        }

        protected override void InternalNextAction()
        {
            // If the race cannot start, OnNextClickedActionPerformed is reset and Profile.Weapons
            // is left as it was.
            var succ = GameGlobalMonoBehaviour<MenuFlowController>.Instance.TryToStartRace();
            if (!succ)
            {
                OnNextClickedActionPerformed = false;
                return;
            }

            // Finishes a roll that is still running so chosen holds the final draws before it is
            // used.
            OnClick();
            if (!additionalSlot)
            {
                // Drops the ad slot's draw, e.g. three draws with activeSlots 2 become two weapons
                // unless the ad was watched.
                chosen.RemoveAt(chosen.Count - 1);
            }

            An.RerollSkip(Profile.Wallet.GetAmount(Wallet.CurrencyType.CoinZ), chosen.ToArray());
            var chest = Profile.Inventory.Chest;
            Profile.Weapons = chosen;
            Profile.Data.RefreshSeed(); //обновляем рандом если игра была прервнута в процессе подбора
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.HideNextButton();
        }

        public override void UpdateNextButton(Menu.NextButton nextButton)
        {
            // Uses the ticket price of the current game mode.
            UpdateNextButton(nextButton, GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.TicketPrice);
        }

        public void UpdateNextButton(Menu.NextButton nextButton, Price ticketPrice)
        {
            // TicketOrCoinz shows the ticket panel when at least one ticket is owned and the coins
            // panel otherwise; CoinZ shows coins; Energy with a positive amount shows race;
            // anything else, such as Energy at 0, shows practice.
            if (ticketPrice.Currency == Wallet.CurrencyType.TicketOrCoinz)
            {
                var tickets = Profile.Inventory.Tickets;
                if (tickets > 0)
                {
                    nextButton.ShowArenaForTicketPanel();
                }
                else
                {
                    nextButton.ShowArenaForCoinsPanel();
                }
            }
            else if (ticketPrice.Currency == Wallet.CurrencyType.CoinZ)
            {
                nextButton.ShowArenaForCoinsPanel();
            }
            else if (ticketPrice.Currency == Wallet.CurrencyType.Energy && ticketPrice.Amount > 0)
            {
                nextButton.ShowRacePanel();
            }
            else
            {
                nextButton.ShowPracticePanel();
            }
        }
    }
}
