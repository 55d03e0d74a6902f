/*
 * Idle state beneath modal windows. Leaving it to open a modal hides the current window, shows the
 * fade and Back button, and hides Next. Re-entering it undoes these steps using the flags saved on
 * exit. The fields carry data from OnStateExit to the next StartState, so the two calls must
 * alternate.
 */
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class DefaultModalWindowState : ScreenState
    {
        private Window previousWindow;
        private bool restoreNext;
        private bool removeFade;
        
        protected override void StartState()
        {
            // On the first entry nothing has been hidden yet, so only the current window is
            // captured.
            if (previousWindow == null)
            {
                previousWindow = MenuFlowController.CurrentWindow;
            }
            else
            {
                if (removeFade)
                {
                    MenuFlowController.RemoveFade();
                }

                MenuFlowController.MenuStateMachine.OnModalWindowHide();

                if (previousWindow != null)
                {
                    previousWindow.Show();
                    previousWindow.transform.SetAsLastSibling();
                }

                MenuFlowController.CurrentWindow = previousWindow;

                if (restoreNext)
                {
                    MenuFlowController.ShowNextButton();
                }
            }
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MenuFlowController = GameGlobalMonoBehaviour<MenuFlowController>.Instance;

            MenuFlowController.MenuStateMachine.OnModalWindowShow();
            // ShowFade's result decides whether the fade is removed on return, and
            // HideNextButton's result decides whether Next is shown again.
            removeFade = MenuFlowController.ShowFade();
            
            restoreNext = MenuFlowController.HideNextButton();

            MenuFlowController.ShowBackButton();

            previousWindow = MenuFlowController.CurrentWindow;
            previousWindow.Hide();
        }
    }
}
