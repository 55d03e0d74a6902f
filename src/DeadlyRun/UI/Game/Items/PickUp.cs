/*
 * Base for pickups that every client consumes together and that respawn after a delay. A local
 * player's touch sends OnCollide to all clients via the server. The first one to arrive sets
 * IsConsumed and runs Action, and the pickup's owner then broadcasts OnRespawn after
 * TimeBeforeRespawn seconds.
 */
using System.Linq;
using DeadlyRun.Game.Players;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Game.Items
{
	public abstract class PickUp : InteractableWithPlayer
	{
		[SerializeField] [EditorAssigned] protected Animator Animator;
		protected bool IsConsumed;
		private readonly int TimeBeforeRespawn = 1;

		protected abstract void Action(PlayerController player);

		protected override void OnCollideWithPlayer(PlayerController player)
		{
			if (IsConsumed || !player.IsControlledLocally)
			{
				return;
			}
			
			GetComponent<PhotonView>().RPC("OnCollide", PhotonTargets.AllViaServer, player.photonView.viewID);
		}
		[PunRPC]
		public void OnCollide(int playerId)
		{
			// Rejects a second OnCollide when two players touch the pickup before the first RPC
			// arrives.
			if (IsConsumed)
			{
				return;
			}
			IsConsumed = true;
			Action(GetTargetByViewId(playerId));
			Animator.SetTrigger("PickUp");

			if (GetComponent<PhotonView>().isMine)
			{
				DOVirtual.DelayedCall(TimeBeforeRespawn, () =>
				{
					GetComponent<PhotonView>().RPC("OnRespawn", PhotonTargets.AllViaServer);
				});
			}
		}
		[PunRPC]
		public void OnRespawn()
		{
			Animator.SetTrigger("PopUp");
			// IsConsumed stays true for 0.35 s after the PopUp trigger.
			DOVirtual.DelayedCall(0.35f, () => IsConsumed = false);
		}

		protected PlayerController GetTargetByViewId(int id)
		{
			var players = FindObjectsOfType<PlayerController>();
			return players.FirstOrDefault(controller => controller.GetComponent<PhotonView>().viewID == id);
		}
		protected override void OnEndCollideWithPlayer(PlayerController player)
		{
		}
	}
}
