/*
 * Enables random-level and selects a RaceMode on the menu scene controller.
 */
using DeadlyRun.UI.Game;

namespace DeadlyRun.UI.States
{
    public class RaceClickedState : ScreenState
    {
        protected override void StartState()
        {
            MenuFlowController.MenuStateMachine.SetRandomLevel(true);
            MenuSceneController.SelectGameMode(new RaceMode());
        }
    }
}
