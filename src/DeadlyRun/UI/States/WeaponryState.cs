/*
 * Window state that shows the fade, Next, Back and object buttons, then makes the weaponry window
 * current; its exit only defers to WindowScreen's close.
 */
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;

namespace DeadlyRun.UI.States
{
	public class WeaponryState : WindowScreen
	{
		protected override Window InitWindow()
		{
			MenuFlowController.ShowFade();
			MenuFlowController.ShowNextButton();
			MenuFlowController.ShowBackButton();
			
			MenuFlowController.ShowObjectButtons();

			return MenuFlowController.ShowWeaponry(); 
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);
		}
	}
}
