/*
 * Two-button window. Ok raises OkClicked and leaves closing to its handlers, while Cancel, an
 * outside click or Esc each close the window.
 */
using System;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Utils;
using JetBrains.Annotations;

namespace DeadlyRun.UI.Windows.Abstract
{	
	public class OkCancelWindow : Window
	{
		/// <summary>
		/// Starting with an empty delegate lets Ok invoke the event without a null check.
		/// </summary>
		public event Action OkClicked = () => {};

		[UsedImplicitly]
		public void Ok()
		{
			OkClicked();
		}

		public override void OnOutsideClick()
		{
			base.OnOutsideClick();
			Close();
		}

		public override void OnEscPressed()
		{
			base.OnEscPressed();
			Close();
		}

		[UsedImplicitly]
		public void Cancel()
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnOutsideClick();
			Close();
		}
	}
}
