/*
 * Outcome of a purchase: it succeeds or there is not enough money.
 */
namespace DeadlyRun.Game.Players.Wallet
{
    public enum BuyResult
    {
        Successful,
        NotEnoughMoney
    }
}
