/*
 * Kinds of store items: three coin packs and an energy slot increase.
 */
namespace DeadlyRun.Game.Players.Store
{
    public enum ShopItemType
    {
        CoinsPackSoft,
        CoinsPackHard,
        CoinsPackForAd,
        EnergyIncrease
    }
}
