/*
 * Shows and restores Next and the object buttons, then makes level selection the current window.
 */
using DeadlyRun.UI.Windows.Abstract;

namespace DeadlyRun.UI.States
{
	public class SelectLevelState : WindowScreen
	{
		protected override Window InitWindow()
		{
			MenuFlowController.ShowNextButton();
			MenuFlowController.RestoreNextButton();
			MenuFlowController.ShowObjectButtons();
			
			return MenuFlowController.ShowLevelSelection();
		}
	}
}
