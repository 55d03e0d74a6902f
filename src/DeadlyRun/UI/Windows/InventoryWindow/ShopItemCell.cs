/*
 * A bank cell for one currency pack. Soft packs (CoinsPackSoft) take their name, amount and price
 * in teeth from ShopItem's tables indexed by size. They disable buying when the player has fewer
 * teeth than the price. Other packs show the store product's localized description and price, with
 * an amount from GameValues. Size, counted from 1, also picks which soft or hard icon to show.
 * OnClick buys the item and sends Escape to the menu state machine.
 */
namespace DeadlyRun.UI.Windows.InventoryWindow
{
    using Abstract;
    using DeadlyRun.Core.Players;
    using DeadlyRun.Data;
    using DeadlyRun.Game.Players.Rewards;
    using DeadlyRun.Utils;
    using System.Collections.Generic;
    using DeadlyRun.Game.Players.Store;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.UI;

    using Wallet = DeadlyRun.Game.Players.Wallet;

    public class ShopItemCell : MonoBehaviour
    {
        [SerializeField] [EditorAssigned] protected Text amount;
        [SerializeField] [EditorAssigned] protected Text label;
        [SerializeField] [EditorAssigned] protected Text price;

        [SerializeField] [EditorAssigned] protected Button buyButton;

        protected ShopItem shopItem;
        [SerializeField] [EditorAssigned] protected List<Image> softIcons;
        [SerializeField] [EditorAssigned] protected List<Image> hardIcons;

        protected BankWindow window;

        public virtual void Init(BankWindow window, ShopItem shopItem)
        {
            try
            {
                // This is null when the item has no Product, and only the branch for packs that
                // are not soft reads it.
                var metadata = shopItem.Product?.metadata;

                this.window = window;
                if (shopItem.Type == ShopItemType.CoinsPackSoft)
                {
                    // Size is counted from 1, so size 1 reads entry 0 of softNames, amountsOfSoft
                    // and pricesInTeeth.
                    label.text = L10n.Localize(ShopItem.softNames[shopItem.Size - 1]);
                    amount.text = ShopItem.amountsOfSoft[shopItem.Size - 1].ToString();
                    var priceInTeeth = ShopItem.pricesInTeeth[shopItem.Size - 1];
                    price.text = L10n.LocalizeFormat("{0} [0|Tooth|Teeth]", priceInTeeth);
                    // The button is only ever switched off here, never on. A price equal to the
                    // balance leaves it usable.
                    if (priceInTeeth > Profile.Wallet.GetAmount(Wallet.CurrencyType.Teeth))
                    {
                        buyButton.interactable = false;
                    }
                }else
                {
                    label.text = metadata.localizedDescription;
                    amount.text = GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, shopItem.Size, shopItem.Type).ToString();
                    price.text = string.Format("{0} {1}", metadata.isoCurrencyCode, metadata.localizedPrice);
                }

                this.shopItem = shopItem;

                int index = shopItem.Size - 1;
                if (shopItem.Type == ShopItemType.CoinsPackSoft)
                {
                    softIcons[index].gameObject.SetActive(true);
                }
                else
                {
                    hardIcons[index].gameObject.SetActive(true);
                }
            }
            catch (System.Exception exception)
            {
                // Exceptions, such as a size outside the tables, are logged instead of thrown.
                Debug.LogException(exception);
            }
        }

        [UsedImplicitly]
        public virtual void OnClick()
        {
            shopItem.Buy();
            // After buying, the menu state machine is given an Escape, as if the player had
            // pressed it.
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnEscPressed();   
        }
    }
}
