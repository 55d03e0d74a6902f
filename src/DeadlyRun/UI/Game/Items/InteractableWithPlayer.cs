/*
 * Base for level objects that react when players touch their 2D trigger. Enter and exit events
 * reach the subclass only when the other collider carries a PlayerColliderRoleContainer whose Role
 * shares at least one flag with CollideWith.
 */
using DeadlyRun.Data;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Networking;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;

namespace DeadlyRun.UI.Game.Items
{
	public abstract class InteractableWithPlayer : MonoBehaviour
	{
		public PlayerColliderRole CollideWith;
		protected abstract void OnCollideWithPlayer(PlayerController player);
		protected abstract void OnEndCollideWithPlayer(PlayerController player);

		[UsedImplicitly]
		private void OnTriggerEnter2D(Collider2D anotherCollider)
		{
			var playerContainer = anotherCollider.GetComponent<PlayerColliderRoleContainer>();
			if (playerContainer == null)
			{
				return;
			}

			// Bitwise test: Role and CollideWith must share a set flag, or the contact is ignored.
			if ((playerContainer.Role & CollideWith) is 0)
			{
				
				return;
			}
			
			OnCollideWithPlayer(playerContainer.Player);
		}
		[UsedImplicitly]
		private void OnTriggerExit2D(Collider2D anotherCollider)
		{
			var playerContainer = anotherCollider.GetComponent<PlayerColliderRoleContainer>();
			if (playerContainer == null)
			{
				return;
			}
			
			if ((playerContainer.Role & CollideWith) is 0)
			{
				
				return;
			}
			OnEndCollideWithPlayer(playerContainer.Player);
		}
	}
}
