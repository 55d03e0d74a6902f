namespace Analytics
{
    /// <summary>
    /// Where a currency or experience amount came from or went to. Sent to analytics by name.
    /// </summary>
    public enum CurrencyItemType
    {
        Race,
        Arena,
        Quest,
        Chest,
        LevelUp,
        Tutorial,
        PickUp,
        FbConnect,
        InApp,
        WatchAd,
        Cheat,
        BuyBoosters,
        BuyClothes,
        BuyEnergy,
        BuyKeys,
        Reroll
    }
}
