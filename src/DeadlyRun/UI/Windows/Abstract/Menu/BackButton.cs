/*
 * Back button window that, on click, tells the global MenuFlowController and then its
 * MenuStateMachine that back was pressed. RequireComponent guarantees the Button that Awake looks
 * up and subscribes to.
 */
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    [RequireComponent(typeof(Button))]
    public class BackButton : Window
    {
        private Button button;

        public override void Awake()
        {
            base.Awake();
            button = GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                var flow = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
                flow.OnBackClicked();
                flow.MenuStateMachine.OnBackClicked();
            });
        }
    }
}
