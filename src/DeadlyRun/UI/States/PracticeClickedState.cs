using DeadlyRun.UI.Game;

namespace DeadlyRun.UI.States
{
    public class PracticeClickedState : ScreenState
    {
        protected override void StartState()
        {
            // Practice plays the selected level, so random-level is turned off.
            MenuFlowController.MenuStateMachine.SetRandomLevel(false);
            MenuSceneController.SelectGameMode(new PracticeMode());
        }
    }
}
