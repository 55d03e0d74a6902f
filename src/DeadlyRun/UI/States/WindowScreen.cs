/*
 * Base for full-screen states: on entry the window from InitWindow is stored and made the menu
 * controller's current window, and on exit it is closed.
 */
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public abstract class WindowScreen : ScreenState
    {
        protected Window Window;

        protected abstract Window InitWindow();
        
        protected override void StartState()
        {
            Window = InitWindow();
            MenuFlowController.CurrentWindow = Window;
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Window.Close();
        }
    }
}
