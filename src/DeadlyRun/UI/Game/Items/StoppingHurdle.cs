/*
 * Sends FallCommand(true) to any matching player who enters the trigger; leaving the trigger has
 * no effect.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;

namespace DeadlyRun.UI.Game.Items
{
	public class StoppingHurdle : InteractableWithPlayer
	{
		protected override void OnCollideWithPlayer(PlayerController player)
		{
			player.HandleCommand(new FallCommand(true));
		}

		protected override void OnEndCollideWithPlayer(PlayerController player)
		{
		}
	}
}
