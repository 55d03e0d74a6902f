/*
 * Modal state for the booster shop: on entry it highlights the Boosters label and opens the shop
 * window, and on exit it removes that highlight.
 */
using static DeadlyRun.UI.Windows.Abstract.ObjectsPanel;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class BoostersModalWindowState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            MenuFlowController.Highlight(LabelHighlightType.Boosters);
            
            return MenuFlowController.ShowBoosterShop();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            MenuFlowController.Unhighlight(LabelHighlightType.Boosters);
        }
    }
}
