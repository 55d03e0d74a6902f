/*
 * Logic state whose only step on entry is showing the Next button.
 */
namespace DeadlyRun.UI.States.Logic
{
    public class ShowNextButtonState : ScreenState
    {
        protected override void StartState()
        {
            MenuFlowController.ShowNextButton();
        }
    }
}
