/*
 * Window state for zombie creation: entry calls HideHud(false), shows Next and opens the
 * create-zombie menu; exit closes it through the base class, clears IsRace and shows the HUD
 * again.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States.Startup
{
    public class CreateZombieState : WindowScreen
    {
        protected override Window InitWindow()
        {
            MenuFlowController.HideHud(false);
            MenuFlowController.ShowNextButton();

            return MenuFlowController.ShowCreateZombieMenu();
        }

        [UsedImplicitly]
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            MenuFlowController.MenuStateMachine.SetIsRace(false);
            MenuFlowController.ShowHud();
        }
    }
}
