/*
 * Empty type passed to PlayerController.Consume when food is picked up.
 */
namespace DeadlyRun.UI.Game.Items
{
	public class Nutrition
	{
	}
}
