/*
 * Describes one store offer by type and size. GiveToPlayer credits the reward: currency packs add
 * CoinZ or Teeth in an amount computed from the player's level, the pack size and the type, and
 * the energy item raises the energy limit. Any other type throws. Buy pays for soft packs in Teeth
 * through the wallet, using the static tables by size, and hands every other type to the global
 * Store.
 */
using System;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Wallet;
using UnityEngine.Purchasing;
using Currency = DeadlyRun.Game.Players.Wallet.CurrencyType;

namespace DeadlyRun.Game.Players.Store
{
    public class ShopItem
    {
        public ShopItemType Type { get; private set; }
        public string StoreName { get; set; }
        public int Size { get; private set; }
        public Product Product { get; set; }

        /// <summary>
        /// The ad-funded pack is not counted as a currency pack.
        /// </summary>
        public bool IsCurrencyPack => Type == ShopItemType.CoinsPackHard || Type == ShopItemType.CoinsPackSoft;

        public void GiveToPlayer()
        {
            switch (Type)
            {
                case ShopItemType.CoinsPackSoft:
                    Profile.Wallet.AddCurrency(Currency.CoinZ, GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, Size, Type), Analytics.CurrencyItemType.InApp);
                    break;
                case ShopItemType.CoinsPackHard:
                    Profile.Wallet.AddCurrency(Currency.Teeth, GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, Size, Type), Analytics.CurrencyItemType.InApp);
                    break;
                case ShopItemType.CoinsPackForAd:
                    Profile.Wallet.AddCurrency(Currency.CoinZ, GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, Size, Type), Analytics.CurrencyItemType.WatchAd);
                    break;
                case ShopItemType.EnergyIncrease:
                    Profile.Energy.IncreaseLimit();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public string Name
        {
            get
            {
                return StoreName;
            }
        }

        public ShopItem(ShopItemType type, int size = 0)
        {
            Type = type;
            Size = size;
        }

        /// <summary>
        /// These three parallel tables are indexed by Size minus one and must keep the same length.
        /// </summary>
        public static int[] pricesInTeeth = new int[] { 10, 20, 50, 100, 250};
        public static int[] amountsOfSoft = new int[] { 250, 520, 1350, 2800, 7250};
        
        public static string[] softNames = new string[] { "Mini pack of coinZ!", "Small pack of coinZ!",
            "Medium pack of coinZ!", "Big pack of coinZ!", "Giant pack of coinZ!" };

        public void Buy()
        {
            if (Type == ShopItemType.CoinsPackSoft)
            {
                // Size is 1-based here: size 2 costs pricesInTeeth[1] = 20 teeth for
                // amountsOfSoft[1] = 520 CoinZ. A size of 0 or above 5 falls outside the tables.
                Core.Players.Profile.Wallet.BuyCoinsPack(pricesInTeeth[Size - 1], amountsOfSoft[Size - 1]);
            }
            else
            {

                DeadlyRun.Utils.GameGlobalMonoBehaviour<Base.Store.Store>.Instance.BuyItem(this);
            }
        }
    }
}
