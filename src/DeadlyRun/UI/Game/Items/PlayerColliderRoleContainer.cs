/*
 * Tags a player collider with role flags and looks up its PlayerController through PlayerHandler
 * on every read.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Networking;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
	public class PlayerColliderRoleContainer : MonoBehaviour
	{
		public PlayerController Player => PlayerHandler.playerController;
		public PlayerColliderRole Role;
		public NetworkPlayerHandler PlayerHandler;
	}
}
