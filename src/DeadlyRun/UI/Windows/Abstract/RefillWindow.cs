namespace DeadlyRun.UI.Windows.Abstract
{
    using DeadlyRun.Core.Players;
    using DeadlyRun.Game.Players.Wallet;
    using JetBrains.Annotations;

    /// <summary>
    /// The energy pop-up, opened from the energy indicator: it fills the energy up for teeth.
    /// </summary>
    public class RefillWindow : Window
    {
        /// <summary>
        /// Without enough teeth the wallet opens the teeth bank; a paid refill leaves the pop-up.
        /// </summary>
        [UsedImplicitly]
        public void OnRefillClicked()
        {
            if (Profile.Wallet.BuyFullCharge() == BuyResult.Successful)
            {
                OnEscPressed();
            }
        }
    }
}
