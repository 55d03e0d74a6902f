namespace DeadlyRun.Game.Players.Wallet
{
    public enum BuyResult
    {
        Successfull,
        NotEnoughMoney
    }
}
