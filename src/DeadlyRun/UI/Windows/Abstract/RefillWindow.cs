namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The energy pop-up, opened from the energy indicator.
    /// </summary>
    public class RefillWindow : Window
    {
    }
}
