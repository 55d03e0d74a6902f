/*
 * A bank cell that grants a currency pack after an ad instead of a store purchase. Init sets only
 * the item and the amount, without calling the base. OnClick shows an ad. A finished ad gives the
 * pack and removes the cell, a failed one disables the button, and a skipped one changes nothing.
 */
namespace DeadlyRun.UI.Windows.InventoryWindow
{
    using Abstract;
    using DeadlyRun.Core.Players;
    using DeadlyRun.Data;
    using DeadlyRun.Game.Players.Store;
    using DeadlyRun.Tools;
    using UnityEngine.Advertisements;

    internal class ShopItemCellWithAd : ShopItemCell
    {
        public override void Init(BankWindow window, ShopItem shopItem)
        {
            this.shopItem = shopItem;
            amount.text = GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, shopItem.Size, shopItem.Type).ToString();
        }

        public override void OnClick()
        {
            AdController.ShowAd(GetReward);
        }

        private void GetReward(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                shopItem.GiveToPlayer();
                Destroy(gameObject);
            }

            if (result == ShowResult.Failed)
            {
                buyButton.interactable = false;
            }
        }
    }
}
