/*
 * Modal state for the customize window: it highlights the Customize label and opens the window on
 * entry, and on exit closes it through the base class before removing the highlight.
 */
using DeadlyRun.UI.Windows.Abstract;
using static DeadlyRun.UI.Windows.Abstract.ObjectsPanel;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    public class CustomizeWindowState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            MenuFlowController.Highlight(LabelHighlightType.Customize);
            return MenuFlowController.ShowCustomizeWindow();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            MenuFlowController.Unhighlight(LabelHighlightType.Customize);
        }
    }
}
