/*
 * Runs the chest room, where each key opens one chest and its rewards appear in a popup. Start
 * wires each ChestView's click to OnChestClicked and generates one reward list per chest. A click
 * spends a key, gives the chest the next reward list, opens a RewardWindow that grows out of the
 * chest, and fades the room out. Every close path (image click, back, next, claim) goes through
 * CloseRewardWindow. That method plays the reward animation, shrinks the popup back to the chest,
 * fades the room in, and only then grants the rewards. While that runs, isGettingReward stops
 * another chest from opening.
 */
namespace DeadlyRun.UI.Windows.Abstract
{
    using System.Collections.Generic;
    using Menu;
    using DeadlyRun.Game.Players.Rewards;
    using UI.Components.Indicators;
    using UnityEngine;
    using UnityEngine.UI;
    using DeadlyRun.UI.Components.Views;
    using Utils;
    using DeadlyRun.Core.Players;
    using Data;
    using DG.Tweening;
    using DeadlyRun.Controllers;
    using DeadlyRun.Game.Players.Wallet;
    using Tools;
    using JetBrains.Annotations;

    public class ChestRoomWindow : Window
    {
        private const float FadeDuration = 0.4f;

        [SerializeField]
        [EditorAssigned]
        private CanvasGroup canvasGroup;

        [EditorAssigned]
        [SerializeField]
        private List<ChestView> chests;

        [EditorAssigned]
        [SerializeField]
        private KeyIndicator keys;

        [EditorAssigned]
        [SerializeField]
        private Text keysPrice;

        [EditorAssigned]
        [SerializeField]
        private RewardWindow rewardsPrefab;

        [EditorAssigned]
        [SerializeField]
        private GameObject skullPanel;

        [SerializeField]
        [EditorAssigned]
        private NavigationButton claimButtonPrefab;

        [SerializeField]
        [EditorAssigned]
        private NavigationButton backButtonPrefab;

        [SerializeField]
        [EditorAssigned]
        private Toggle keyToggle;

        private NavigationButton claimButton;

        private NavigationButton backButton;

        private Vector3 chestPosition;

        private RewardWindow rewardWindow;

        private MenuFlowController menuFlowController;

        private bool isGettingReward;

        private List<List<Reward>> rewards;

        /// <summary>
        /// Counts the chests still closed in this round. ActivateChests resets it to 9 with a fresh
        /// reward set, and CloseRewardWindow starts a new round once it reaches 0.
        /// </summary>
        private int activeChests = 9;

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            keysPrice.text = GameValues.KeysCost().ToString();
            menuFlowController = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
            chests.ForEach(view => view.ChestClicked += OnChestClicked);
            // From() makes the key indicator grow from zero to its current scale, overshooting
            // slightly.
            keys.transform.DOScale(Vector3.zero, 0.3F).From().SetEase(Ease.OutBack);
            ActivateChests();
            // Turns the buy-keys toggle on when no keys are left.
            CheckKeys();
        }

        private void ActivateChests()
        {
            activeChests = 9;
            // Holds one reward list per chest, taken from the front as chests open.
            rewards = RewardHelper.GenerateChestsRewards();
            for (int i = 0; i < chests.Count; i++)
            {
                ChestView view = chests[i];
                view.Reset();
            }
        }

        [UsedImplicitly]
        public void OnBuyClicked()
        {
            if (Profile.Wallet.BuyKeys() == BuyResult.Successful)
            {
                // Only a successful purchase turns the toggle off; any other result leaves it as
                // it is.
                keyToggle.isOn = false;
            }
        }

        [UsedImplicitly]
        public void OpenSkullPanel(bool on)
        {
            skullPanel.gameObject.SetActive(on);
        }

        private void OnChestClicked(ChestView chest)
        {
            // With no keys, the chest only shakes. This check comes before the busy check, so the
            // shake also happens while a reward is showing.
            if (Profile.Inventory.Keys == 0)
            {
                chest.Shake();
                return;
            }

            if (isGettingReward)
            {
                return;
            }

            menuFlowController.MenuStateMachine.OnChestClicked();
            isGettingReward = true;
            activeChests--;
            // The chest takes the front reward list, which is then removed so the next chest gets
            // the one after it.
            chest.Init(rewards[0]);
            rewards.RemoveAt(0);
            chest.Open();
            Profile.Inventory.Keys--;

            rewardWindow = UIBuilder.CreateWindow<RewardWindow>(rewardsPrefab, "ModalWindows");
            rewardWindow.Init(chest.Rewards);
            rewardWindow.ImageClicked += RewardWindowOnImageClicked;
            // Saved so CloseRewardWindow can move the popup back to this chest.
            chestPosition = chest.transform.position;
            // From() makes the popup fly out of the chest and grow from zero to its own position
            // and scale.
            rewardWindow.transform.DOMove(chest.transform.position, FadeDuration).From();
            rewardWindow.transform.DOScale(Vector3.zero, FadeDuration).From();
            menuFlowController.ShowNextButton();
            menuFlowController.UpdateNextButton("Claim");
            // Fades the room out while the popup is shown, and deactivates the chest when the fade
            // ends.
            DOTween.To(() => canvasGroup.alpha, value =>
            {
                canvasGroup.alpha = value;
            }, 0, FadeDuration).OnComplete(() =>
            {
                chest.Deactivate();
            });
        }

        private void RewardWindowOnImageClicked()
        {
            rewardWindow.ImageClicked -= RewardWindowOnImageClicked;
            CloseRewardWindow();
        }

        public override void OnBackAction()
        {
            // Back first closes an open reward popup; only when none is open does it turn the key
            // toggle off.
            if (rewardWindow != null)
            {
                CloseRewardWindow();
                return;
            }

            keyToggle.isOn = false;
        }

        protected override void InternalNextAction()
        {
            OnNextClickedActionPerformed = false;
            if (rewardWindow != null)
            {
                CloseRewardWindow();
            }
        }

        public void CheckKeys()
        {
            if (Profile.Inventory.Keys == 0)
            {
                keyToggle.isOn = true;
            }
        }

        public void OnClaimPressed()
        {
            Debug.Log("chest room next action");
            // Does nothing when no popup is open, so a second press after closing has no effect.
            if (rewardWindow != null)
            {
                CloseRewardWindow();
            }
        }

        /// <summary>
        /// Clears the field and the image's handler at once so other close paths skip it while
        /// the animation plays.
        /// </summary>
        public void CloseRewardWindow()
        {
            var popup = rewardWindow;
            rewardWindow = null;
            popup.ImageClicked -= RewardWindowOnImageClicked;
            // The length of the popup's reward animation delays the shrink, the move and the room
            // fade-in, so they all start after it.
            var animationTime = popup.AnimateRewards();
            popup.transform.DOScale(Vector3.zero, FadeDuration).SetDelay(animationTime);
            popup.transform.DOMove(chestPosition, FadeDuration).SetDelay(animationTime);
            menuFlowController.HideNextButton();
            DOTween.To(() => canvasGroup.alpha, value =>
            {
                canvasGroup.alpha = value;
            }, 1, FadeDuration).SetDelay(animationTime).OnComplete(() =>
            {
                // The rewards are granted, the popup closed and the busy flag cleared only when
                // the fade-in finishes, so no other chest can open until then.
                popup.GetRewards();
                popup.Close();
                isGettingReward = false;
                menuFlowController.MenuStateMachine.SetAnimationIsOverTrigger();
                CheckKeys();
            });

            // Runs right away, not after the tween. Example: the ninth open brings activeChests to
            // 0, and closing its popup generates new rewards and resets every chest while that
            // popup is still animating.
            if (activeChests == 0)
            {
                ActivateChests();
            }
        }
    }
}
