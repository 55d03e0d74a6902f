using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// Greets the player by the Facebook name after a successful connect.
    /// </summary>
    public class FacebookSuccessWindow : FacebookMessageWindow
    {
        [SerializeField, EditorAssigned] private Text nameText;

        public void Init(FacebookWindow parentWindow, string playerName)
        {
            Init(parentWindow);
            nameText.text = playerName;
        }
    }
}
