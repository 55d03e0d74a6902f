namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// CurrencyReward casts its CurrencyType to this, so Coins, Teeth and EnergyRefill carry the
    /// values of CurrencyType.CoinZ, Teeth and Energy.
    /// </summary>
    public enum RewardType
    {
        Coins = 0,
        Teeth = 1,
        EnergyRefill = 2,
        Exp,
        Key,
        Perks,
        Weapon,
        Clothes
    }
}
