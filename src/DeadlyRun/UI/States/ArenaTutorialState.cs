/*
 * Modal state that opens the arena tutorial window on entry and, on exit, clears the
 * ShowArenaTutorial flag that ArenaClickedState raised.
 */
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class ArenaTutorialState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            return MenuFlowController.ShowArenaTutorial();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetShowArenaTutorial(false);
        }
    }
}
