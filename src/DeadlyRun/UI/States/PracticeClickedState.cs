using DeadlyRun.UI.Game;

namespace DeadlyRun.UI.States
{
    public class PracticeClickedState : ScreenState
    {
        protected override void StartState()
        {
            // Practice only selects the mode and leaves random-level as it is.
            MenuSceneController.SelectGameMode(new PracticeMode());
        }
    }
}
