/*
 * When collected, gives the player a Nutrition and plays the eat animation.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Game.Items;

namespace DeadlyRun.UI.Game.Items
{
	public class FoodPickUp : PickUp
	{
		protected override void Action(PlayerController player)
		{
			player.Consume(new Nutrition());
			player.Animator.Eat();
		}
	}
}
