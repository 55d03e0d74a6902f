/*
 * Grants a random weapon when the player's second weapon slot is empty, and a coin prize
 * otherwise. Action runs on every client, so only the picking player's own client awards coins and
 * shows a popup; other clients play the Revert trigger.
 */
using DeadlyRun.Data;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;
using Profile = DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Game.Items
{
	public class WeaponPickUp : PickUp
	{
		[SerializeField]
		[EditorAssigned]
		private CanvasGroup coinzPopUp;
		[SerializeField]
		[EditorAssigned]
		private CanvasGroup weaponPopUp;
		[SerializeField]
		[EditorAssigned]
		private Text coinzAmount;
		[SerializeField]
		[EditorAssigned]
		private Image weaponIcon;
		protected override void Action(PlayerController player)
		{
			var currents = player.CurrentWeapons;
			var notLocal = !player.IsControlledByLocalPlayer;
			CanvasGroup popUp;
			
			if (currents.Second == PlayerItemType.None)
			{
				// Called on each client for this player, local or not.
				var type = player.AddRandomWeapon();
				popUp = weaponPopUp;
				Animator.SetTrigger("Weapon");

				weaponIcon.sprite = Icons.GetWeaponIcon(type);
				
			}
			else
			{
				
				// Coins are credited only where the player is local, which limits the award to one
				// client.
				if (!notLocal)
				{
					var coinzAdd = GameValues.PickUpPrize();
					coinzAmount.text = "+" + coinzAdd;
					Profile.Wallet.AddCurrency(CurrencyType.CoinZ, coinzAdd, Analytics.CurrencyItemType.PickUp, "");
					popUp = coinzPopUp;
					Animator.SetTrigger("CoinZ");
				}
				else
				{
					popUp = null;
				}
			}

			if (notLocal)
			{
				Animator.SetTrigger("Revert");
			}
			else
			{
				popUp.gameObject.SetActive(true);
				// The popup hides again after one second.
				DOVirtual.DelayedCall(1, () => popUp.gameObject.SetActive(false));
			}
		}
	}
}
