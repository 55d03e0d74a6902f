/*
 * On interaction, sends the player a SpringCommand carrying Force and shakes the belly transform
 * upward by 0.05 units for 0.3 s with 10 vibrations.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Game.Items
{
	public class SpringLevelItem : LevelItem
	{
		[SerializeField] private Transform bellyTransform;
		public Vector3 position;
		public Vector2 Force;

		public override void Interact(PlayerController player)
		{
			player.HandleCommand(new SpringCommand(Force));
			
			bellyTransform.DOPunchPosition(Vector3.up *  0.05f, 0.3f, 10);
		}
	}
}
