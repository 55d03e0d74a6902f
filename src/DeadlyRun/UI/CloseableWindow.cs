/*
 * Window whose close button is wired in Start to the menu state machine's back handler instead of
 * closing the window itself.
 */
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace DeadlyRun.UI
{
	public class CloseableWindow : Window
	{
		public Button CloseButton;

		public void OnCloseClick()
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnBackClicked ();
		}

		[UsedImplicitly]
		protected override void Start()
		{
			base.Start();

			// Start throws if CloseButton is unassigned, while OnValidate only logs it.
			CloseButton.onClick.AddListener(OnCloseClick);
		}

		void OnValidate()
		{
			if (!CloseButton)
			{
				Debug.Log("CloseButton is null");
			}
		}
	}
}
