/*
 * On click, asks the global MenuFlowController to open the settings window.
 */
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class SettingsButton : MonoBehaviour
    {
        public void OnClick()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.ShowSettings();
        }
    }
}
