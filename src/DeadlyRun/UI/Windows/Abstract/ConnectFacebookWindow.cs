/*
 * A child window opened over another Facebook window; an outside click or Restore restores the
 * parent and then closes this one, and disabling the connect button is forwarded to the parent.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class ConnectFacebookWindow : FacebookWindow
    {
        [SerializeField, EditorAssigned] private Button connect;
        private FacebookWindow parentWindow;

        /// <summary>
        /// Must be called before any override below, since each one dereferences parentWindow.
        /// </summary>
        public void Init(FacebookWindow parentWindow) => this.parentWindow = parentWindow;

        public override void OnOutsideClick()
        {
            parentWindow.Restore();
            Close();
        }

        public override void DisableConnectButton() => parentWindow.DisableConnectButton();

        public override void Restore()
        {
            parentWindow.Restore();
            Close();
        }
    }
}
