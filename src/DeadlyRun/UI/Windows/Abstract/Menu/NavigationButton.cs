using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    /// <summary>
    /// A button of the navigation layer that a window creates and closes for itself, unlike the
    /// menu's shared back and next buttons.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class NavigationButton : Window
    {
    }
}
