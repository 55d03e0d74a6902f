/*
 * An immutable pair of a currency and an amount, set only through the constructor.
 */
using DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Game {
    public struct Price {
        public readonly CurrencyType Currency;
        public readonly int Amount;

        public Price(CurrencyType currency, int amount) {
            Currency = currency;
            Amount = amount;
        }
    }
}
