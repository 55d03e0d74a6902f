namespace DeadlyRun.Game.Players.Wallet
{
    /// <summary>
    /// CurrencyReward casts this to RewardType, so CoinZ, Teeth and Energy keep the values of
    /// RewardType.Coins, Teeth and EnergyRefill.
    /// </summary>
    public enum CurrencyType
    {
        CoinZ = 0,
        Teeth = 1,
        Energy = 2,
        TicketOrCoinz = 3,

        /// <summary>
        /// The currencies of simple and premium clothes, as CustomizeElement names them.
        /// </summary>
        SIMPLE = CoinZ,
        PREMIUM = Teeth
    }
}
