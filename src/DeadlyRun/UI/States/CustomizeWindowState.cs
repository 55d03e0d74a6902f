using DeadlyRun.UI.Windows.Abstract;
using static DeadlyRun.UI.Windows.Abstract.ObjectsPanel;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    public class CustomizeWindowState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            // The highlight is added before the window opens and removed after it closes.
            MenuFlowController.Highlight(LabelHighlightType.Customize);
            return MenuFlowController.ShowCustomizeWindow();
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            MenuFlowController.Unhighlight(LabelHighlightType.Customize);
        }
    }
}
