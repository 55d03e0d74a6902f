/*
 * Applies its SpeedModifier to a player entering the trigger and removes the same instance on
 * exit, so the slowdown lasts only while the player is inside.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Modifiers;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
	public class SlowingHurdle : InteractableWithPlayer
	{
		[EditorAssigned]
		public SpeedModifier Modifier;
		protected override void OnCollideWithPlayer(PlayerController player)
		{
			player.ApplyModifier(Modifier);
		}
		protected override void OnEndCollideWithPlayer(PlayerController player)
		{
			player.RemoveModifier(Modifier);
		}
	}
}
