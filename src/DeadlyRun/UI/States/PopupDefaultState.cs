using JetBrains.Annotations;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The popup bool is false while this default state is active and true once it is left.
    /// </summary>
    public class PopupDefaultState : ScreenState
    {
        protected override void StartState()
        {
            MenuFlowController.MenuStateMachine.OnPopupHide();
        }

        [UsedImplicitly]
        public void OnStateExit()
        {
            MenuFlowController.MenuStateMachine.OnPopupShow();
        }
    }
}
