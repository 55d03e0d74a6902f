namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// Tells the player that the Facebook account is already linked to an earlier profile, which
    /// the connect has switched to.
    /// </summary>
    public class OldFbAccountWindow : FacebookMessageWindow
    {
    }
}
