using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    public class ExitAppPopUpState : ModalWindowScreen
    {
        protected override Window InitWindow()
        {
            // Opens the exit-app prompt.
            return GameGlobalMonoBehaviour<MenuFlowController>.Instance.ShowExitAppPopUp();
        }
    }
}
