/*
 * One booster row in the booster shop. Init fills the texts: an amount of 1, the localized booster
 * name, the perk cost as the price, and the current amount. It then places the booster's
 * PotionView under this cell at an editor-set offset, at double scale. OnClick buys one booster
 * through the wallet, refreshes the owned count with a punch animation, and raises Bought, which
 * BoosterShopWindow passes on.
 */
namespace DeadlyRun.UI.Windows.InventoryWindow
{
    using Abstract;
    using DeadlyRun.Core.Players.Boosters;
    using DeadlyRun.Core.Players;
    using DeadlyRun.Data;
    using DeadlyRun.Game.Players.Rewards;
    using DeadlyRun.UI.Components.Views;
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class BoosterShopItemCell : MonoBehaviour
    {
        [SerializeField] [EditorAssigned] protected Text amount;
        [SerializeField] [EditorAssigned] protected Text label;
        [SerializeField] [EditorAssigned] protected Text price;
        [SerializeField] [EditorAssigned] protected Text currentAmount;
        [SerializeField] [EditorAssigned] private Vector3 boosterIconOffset;
        private BoosterType boosterType;
        [SerializeField] [EditorAssigned] protected List<Image> boosterIcons;
        protected BoosterShopWindow window;

        public virtual void Init(BoosterShopWindow window, BoosterType boosterType, int currentAmount)
        {
            // Any exception during setup is logged and swallowed, which can leave the cell only
            // partly filled.
            try
            {
                this.boosterType = boosterType;
                this.window = window;
                amount.text = "1";
                label.text = L10n.Localize(Profile.Boostery.GetBoosterName(boosterType));
                price.text = GameValues.PerkCost().ToString();
                this.currentAmount.text = currentAmount.ToString();
                PotionView item = Icons.GetBoosterView(boosterType);
                item.transform.SetParent(transform, false);
                item.transform.localPosition = boosterIconOffset;
                item.transform.localScale = Vector3.one * 2;
                // Sibling index 1 puts the icon right after the first child, so it draws above
                // that child and below the later ones.
                item.transform.SetSiblingIndex(1);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        public virtual void OnClick()
        {
            var result = Profile.Wallet.BuyBooster(boosterType);

            if (result != DeadlyRun.Game.Players.Wallet.BuyResult.Successful)
            {
                // Any result other than Successful leaves the display unchanged and raises no
                // event.
                return;
            }

            // The displayed count is read back from the inventory rather than incremented here.
            currentAmount.text = Profile.Inventory.Chest.GetBoosterAmounts(boosterType).ToString();
            // DOKill(true) finishes any punch still running first, so repeated buys don't stack
            // the scale.
            currentAmount.transform.DOKill(true);
            currentAmount.transform.DOPunchScale(Vector3.one * 1.5f, 0.3f, 2, 1);
            Bought(boosterType);
        }

        public event Action<BoosterType> Bought = a => { };
    }
}
