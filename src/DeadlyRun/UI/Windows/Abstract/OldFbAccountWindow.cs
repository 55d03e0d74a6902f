using DeadlyRun.Core.Players;
using JetBrains.Annotations;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// Tells the player that the Facebook account is already linked to an earlier profile and
    /// offers to load that profile's progress; closing it keeps the current one.
    /// </summary>
    public class OldFbAccountWindow : FacebookMessageWindow
    {
        [UsedImplicitly]
        public void LoadOldAccount()
        {
            Profile.Instance.LoadOldAccount();
        }
    }
}
