/*
 * Clears the animator's IsRace flag when the start-up sequence is entered.
 */
namespace DeadlyRun.UI.States.Logic
{
	public class StartUpSequenceState : ScreenState
	{
		protected override void StartState()
		{
			MenuFlowController.MenuStateMachine.SetIsRace(false);
		}
	}
}
