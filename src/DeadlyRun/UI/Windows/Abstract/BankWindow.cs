/*
 * Fills the bank window with shop cells and scrolls it to the packs of one currency. Init first
 * adds an ad cell for the first CoinsPackForAd item. It then adds one cell for each currency pack
 * in array order, all under cellsParent. Finally it finds the first pack of the wanted type and
 * shifts cellsParent left by that many cell widths.
 */
namespace DeadlyRun.UI.Windows.Abstract
{
    using DeadlyRun.Game.Players.Rewards;
    using DeadlyRun.UI.Windows.InventoryWindow;
    using JetBrains.Annotations;
    using System.Linq;
    using DeadlyRun.Game.Players.Store;
    using UnityEngine;
    using UnityEngine.UI;

    using Wallet = DeadlyRun.Game.Players.Wallet;

    public class BankWindow : Window
    {
        [SerializeField]
        [EditorAssigned]
        private ShopItemCell itemPrefab;

        [SerializeField]
        [EditorAssigned]
        private ShopItemCell adItemPrefab;

        [SerializeField]
        [EditorAssigned]
        private Transform cellsParent;

        public void Init(ShopItem[] shopItems, Wallet.CurrencyType currency)
        {
            var adCell = Instantiate(adItemPrefab);
            // Passing false to SetParent keeps the cell's local layout values instead of its world
            // position, and the scale is then reset to one.
            adCell.transform.SetParent(cellsParent, false);
            adCell.transform.localScale = Vector3.one;
            // FirstOrDefault gives null when there is no ad item, and that null is passed to the
            // cell.
            adCell.Init(this, shopItems.FirstOrDefault(item => item.Type == ShopItemType.CoinsPackForAd));

            foreach (var item in shopItems.Where(item => item.IsCurrencyPack))
            {
                var cell = Instantiate(itemPrefab);
                cell.transform.SetParent(cellsParent, false);
                cell.transform.localScale = Vector3.one;
                cell.Init(this, item);
            }

            // Hard packs give Teeth and soft packs CoinZ, so the bank opens at the packs of the
            // requested currency.
            ShopItemType type = currency == Wallet.CurrencyType.Teeth ? ShopItemType.CoinsPackHard : ShopItemType.CoinsPackSoft;
            // The index counts positions in the whole shopItems array, not only among the currency
            // packs.
            var index = System.Array.FindIndex(shopItems, item => item.IsCurrencyPack && item.Type == type);
            // Adds one for the ad cell that comes before the packs; -1 scrolls right by one cell
            // width.
            if (index >= 0)
            {
                index++;
            }
            // The ad prefab's LayoutElement minWidth is used as the width of every cell. Example:
            // a pack found at index 2 becomes 3, so with a width of 200 the parent moves to x =
            // -600.
            float width = adItemPrefab.GetComponent<LayoutElement>().minWidth;
            cellsParent.transform.localPosition = new Vector3(-width * index, cellsParent.transform.localPosition.y);
        }
    }
}
