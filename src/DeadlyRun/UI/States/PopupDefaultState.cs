/*
 * Pop-up layer default: entering it clears PopupShown and leaving it sets the flag, so the flag
 * tracks being outside this state.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class PopupDefaultState : ScreenState
    {
        protected override void StartState()
        {
            MenuFlowController.MenuStateMachine.OnPopupHide();
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MenuFlowController.MenuStateMachine.OnPopupShow();
        }
    }
}
