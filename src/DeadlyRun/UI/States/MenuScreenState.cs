/*
 * Main menu window state: it clears the IsRace and random-level flags, hides Next and Back, and
 * makes the standard menu the current window.
 */
using JetBrains.Annotations;

namespace DeadlyRun.UI.States
{
    [UsedImplicitly]
    public class MenuScreenState : WindowScreen
    {
        protected override Window InitWindow()
        {
            MenuFlowController.MenuStateMachine.SetIsRace(false);
            MenuFlowController.MenuStateMachine.SetRandomLevel(false);
            
            MenuFlowController.HideNextButton();
            MenuFlowController.HideBackButton();
            
            return MenuFlowController.ShowStandardMenu();
        }
    }
}
