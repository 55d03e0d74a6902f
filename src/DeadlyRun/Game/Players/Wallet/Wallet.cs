/*
 * Keeps the player's balance for each currency in a dictionary that is loaded from the cloud save
 * and written back through WalletSave. AddCurrency and every Buy method change a balance in place
 * and raise CurrencyAmountChanged with the new total. They also call the profile's critical money
 * save and report to analytics, using CoinZ events or golden-teeth events. Each purchase goes
 * through TryBuy. When the balance is short, TryBuy opens the bank for the missing currency
 * instead of charging.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Data;
using DeadlyRun.UI;
using UnityEngine;

namespace DeadlyRun.Game.Players.Wallet
{
    public class Wallet
    {
        private IDictionary<CurrencyType, int> currencies;

        public event Action<CurrencyType, int> CurrencyAmountChanged = (a, b) => { };

        public Wallet(IDictionary<CurrencyType, int> currencies)
        {
            // Stores the given dictionary without copying, so the caller and the wallet share it;
            // Save hands it to WalletSave the same way.
            this.currencies = currencies;
        }

        public bool CanBuyArenaTicket => GetAmount(CurrencyType.CoinZ) >= GameValues.ArenaTicketCost;

        public static async Task<Wallet> Load()
        {
            var save = await SaveController.TryLoadFromCloud<WalletSave>(SaveType.Wallet);
            return new Wallet(save.Currencies);
        }

        public int GetAmount(CurrencyType type)
        {
            // The indexer throws KeyNotFoundException for a currency with no entry; the default
            // save seeds both currencies.
            return currencies[type];
        }

        public void AddCurrency(CurrencyType type, int amount, Analytics.CurrencyItemType source, string itemId = "")
        {
            // The compound assignment stores the new total and passes it to listeners in one step.
            CurrencyAmountChanged(type, (currencies[type] += amount));
            Profile.SaveMoneyCritical();
            if (type == CurrencyType.CoinZ)
            {
                An.GetCoinZ(amount, source, itemId);
            }
            else
            {
                An.GetGoldenTeeth(amount, source, itemId);
            }
            Profile.SaveMoneyCritical();
        }

        public void Save()
        {
            SaveController.Save(new WalletSave(currencies), true);
        }

        public BuyResult SkipQuest()
        {
            return TryBuy(CurrencyType.Teeth, 2, () => { }, CurrencyItemType.Quest);
        }
        
        public BuyResult BuyBooster(BoosterType boosterType)
        {
            var priceCoin = GameValues.PerkCost();

            return TryBuy(CurrencyType.CoinZ, priceCoin, () =>
            {
                Profile.Inventory.Chest.AddBooster(boosterType, 1);
                Profile.Inventory.Save();
            }, CurrencyItemType.BuyBoosters, boosterType.ToString());
        }

        public BuyResult BuyCloth(int clothId)
        {
            var wardrobe = Profile.Inventory;
            var cloth = wardrobe.GetClothById(clothId);

            // Premium clothes cost Teeth and others cost CoinZ, at the cloth's own price.
            var currencyType = cloth.IsPremium ? CurrencyType.Teeth : CurrencyType.CoinZ;

            return TryBuy(currencyType, cloth.Price, () => wardrobe.PurchaseCloth(cloth), CurrencyItemType.BuyClothes, clothId.ToString());
        }

        public BuyResult BuyReroll()
        {
            return TryBuy(CurrencyType.CoinZ, GameValues.RerollCost(Profile.Level.Level), () => { }, CurrencyItemType.Reroll);
        }

        public BuyResult BuyFullCharge()
        {
            return TryBuy(CurrencyType.Teeth, GameValues.FullChargeCost(), () => { Profile.Energy.FullRestore(EnergySource.BuyEnergy, true); }, CurrencyItemType.BuyEnergy);
        }

        public BuyResult BuyKeys()
        {
            return TryBuy(CurrencyType.Teeth, GameValues.KeysCost(), () => { Profile.Inventory.Keys += 3; }, CurrencyItemType.BuyKeys);
        }

        private BuyResult TryBuy(CurrencyType type, int price, Action ifEnoughMoney, CurrencyItemType spendingOn, string itemId = "")
        {
            // A price equal to the balance passes and leaves zero.
            if (currencies[type] < price)
            {
                DeadlyRun.Utils.GameGlobalMonoBehaviour<MenuFlowController>
                    .Instance.MenuStateMachine.OnBankClicked(type);
                return BuyResult.NotEnoughMoney;
            }

            Debug.Log($"Currency amount changed: {currencies[type] - price}");
            // The purchase action runs after the deduction and before the money save, so its own
            // changes, such as new inventory items, happen first.
            CurrencyAmountChanged(type, (currencies[type] -= price));
            ifEnoughMoney?.Invoke();
            Profile.SaveMoneyCritical();
            
            if (type == CurrencyType.CoinZ)
            {
                An.SpendCoinZ(price, spendingOn, itemId);
            }
            else
            {
                An.SpendGoldenTeeth(price, spendingOn, itemId);
                
            }

            return BuyResult.Successful;
        }

        public BuyResult BuyArenaTicket()
        {
            // Passes no purchase action; the ticket amounts to the CoinZ deduction alone.
            return TryBuy(CurrencyType.CoinZ, GameValues.ArenaTicketCost, null, CurrencyItemType.Arena);
        }

        public BuyResult BuyCoinsPack(int priceInTeeth, int amountOfSoft)
        {
            // TryBuy charges the teeth, then the action credits CoinZ through AddCurrency. For 50
            // teeth, both analytics events use item id exchange50.
            return TryBuy(CurrencyType.Teeth, priceInTeeth, () => AddCurrency(CurrencyType.CoinZ, amountOfSoft, CurrencyItemType.InApp, "exchange"+priceInTeeth), CurrencyItemType.InApp, "exchange" + priceInTeeth);
        }
    }
}
