using System;
using DeadlyRun.Configs;
using DeadlyRun.Core;
using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items {
	[DisallowMultipleComponent]
	public class PlatformLevelItem : LevelItem {
		[SerializeField] private bool respawnPlatform;

		public event Action<PlatformLevelItem> FellToPlatform = a => { };

		public bool RespawnPlatform => respawnPlatform;

		/// <summary>
		/// When a Player lands, its active items whose type is listed in PickableItems are used.
		/// </summary>
		public override void Interact(Player target) {
			foreach (var item in target.ActiveItems)
				if (PickableItems.Items.Contains(item.Type))
					item.Use(target);
		}

		/// <summary>
		/// Landing only raises FellToPlatform; the controller receives landings through
		/// PlayerPhysics.
		/// </summary>
		public override void Interact(PlayerController target) {
			FellToPlatform(this);
		}
	}
}
