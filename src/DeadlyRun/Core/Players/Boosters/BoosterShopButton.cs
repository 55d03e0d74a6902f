/*
 * Button that opens the booster shop pop-up through the menu state machine. It hides itself on
 * Awake when the current race type is Practice.
 */
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Core.Players.Boosters
{
	public class BoosterShopButton : MonoBehaviour
	{
		[SerializeField, EditorAssigned]
		private WeaponryWindow window;

		[UsedImplicitly]
		public void Awake()
		{
			if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.RaceType == Analytics.RaceType.Practice)
			{
				gameObject.SetActive(false);
			}
		}

		[UsedImplicitly]
		public void ShowBoosterShop()
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowCustomPopUp();
		}
	}
}
