/*
 * Serializable save record for wallet balances. The parameterless constructor seeds a fresh save
 * with 400 CoinZ and 20 Teeth, and ForCloud returns the same object.
 */
using System.Collections.Generic;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Game.Players.Wallet
{
    [System.Serializable]
    public class WalletSave : ISaveable<WalletSave>
    {
        public IDictionary<CurrencyType, int> Currencies;
        public SaveType Type => SaveType.Wallet;

        public ISaveable ForCloud()
        {
            return this;
        }

        /// <summary>
        /// Keeps the caller's dictionary rather than copying it.
        /// </summary>
        public WalletSave(IDictionary<CurrencyType, int> currencies)
        {
            Currencies = currencies;
        }

        public WalletSave()
        {
            Currencies = new Dictionary<CurrencyType, int>()
            {
                {CurrencyType.CoinZ, 400},
                {CurrencyType.Teeth, 20}
            };
        }
    }
}
