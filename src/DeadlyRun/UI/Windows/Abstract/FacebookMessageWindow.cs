using DeadlyRun.Utils;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// Tells the player that connecting Facebook failed; closing it brings back the window that
    /// tried.
    /// </summary>
    public class FacebookMessageWindow : Window
    {
        protected FacebookWindow ParentWindow;

        public void Init(FacebookWindow parentWindow)
        {
            ParentWindow = parentWindow;
        }

        public override void OnOutsideClick()
        {
            ParentWindow.Restore();
            // The connect attempt hid the Next button.
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.ShowNextButton();
            base.OnOutsideClick();
            Close();
        }

        public override void OnEscPressed()
        {
            OnOutsideClick();
        }
    }
}
