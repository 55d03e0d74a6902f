/*
 * Modal state that opens the store's CoinZ bank window on entry; the base class closes it on exit.
 */
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    public class CoinsBankState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            return GameGlobalMonoBehaviour<Base.Store.Store>.Instance.ShowBank(CurrencyType.CoinZ);
        }
    }
}
