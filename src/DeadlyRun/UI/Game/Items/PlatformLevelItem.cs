/*
 * Level platform that can be marked as a respawn point and can count as a wall, either set by hand
 * or detected in the editor by probing below and left of its lower-left corner. It draws gizmos
 * for both cases and, when a player controller touches it, raises FellToPlatform.
 */
using System;
using DeadlyRun.Data;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using DeadlyRun.Configs;
using DeadlyRun.Core;
using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items {
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class PlatformLevelItem : LevelItem {
		[SerializeField] private bool respawnPlatform;

		public event Action<PlatformLevelItem> FellToPlatform = a => { };

		public bool RespawnPlatform => respawnPlatform;

		[SerializeField] private bool isWallAuto;
		[EditorAssigned]
		[SerializeField] public WallStatus IsWallManual;

		public bool IsWall
		{
			get
			{
				// A manual Yes or No wins; any other value falls back to the detected flag.
				switch (IsWallManual)
				{
					case WallStatus.Yes:
						return true;
					case WallStatus.No:
						return false;
					default:
						return isWallAuto;
				}
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		private void Update()
		{
			// Detection runs only in edit mode.
			if (Application.isPlaying)
			{
				return;
			}

			var scale = gameObject.transform.lossyScale;
			// Probe point is half a unit beyond the lower-left corner: position (10,2) with scale
			// (4,2) gives (7.5,0.5); another platform there makes this a wall and draws a cross.
			var point = transform.position - (scale / 2) - new Vector3(0.5f, 0.5f);
			if (Physics2D.OverlapPoint(point, 1 << LayerMask.NameToLayer("platform")))
			{
				Debug.DrawLine(point + new Vector3(-0.25f, -0.25f), point + new Vector3(0.25f, 0.25f), Color.black);
				Debug.DrawLine(point + new Vector3(0.25f, -0.25f), point + new Vector3(-0.25f, 0.25f), Color.black);
				isWallAuto = true;
			}
			else
			{
				isWallAuto = false;
			}
		}

		public void OnDrawGizmos()
		{
			// Non-respawn platforms get a red outline of their size.
			if (!RespawnPlatform)
			{
				Gizmos.color = Color.red;

				var scale = gameObject.transform.lossyScale;
				Gizmos.DrawWireCube(transform.position, scale);
			}

			if (!IsWall)
			{
				return;
			}

			Gizmos.color = Color.blue;

			var wallScale = gameObject.transform.lossyScale;
			// Walls get a thin blue bar on the left edge, 1.2 times the platform's height.
			var wallSize = new Vector3(0.2f, gameObject.transform.lossyScale.y * 1.2f, 0);

			Gizmos.DrawWireCube(new Vector3(transform.position.x - (wallScale.x / 2f), transform.position.y),
				wallSize);
		}

		public override void Interact(Player target) {
			// For Player targets, each active item listed as pickable is used.
			foreach (var item in target.ActiveItems)
				if (PickableItems.Items.Contains(item.Type))
					item.Use(target);
		}

		public override void Interact(PlayerController target) {
			FellToPlatform(this);
		}
	}
}
