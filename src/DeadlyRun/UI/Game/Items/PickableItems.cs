using System.Collections.Generic;
using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.UI.Game.Items
{
	/// <summary>
	/// Active items that act again on what a player lands on: the vacuum cleaner sucks up what
	/// lies on the platform.
	/// </summary>
	public static class PickableItems
	{
		public static readonly List<PlayerItemType> Items = new List<PlayerItemType>
		{
			PlayerItemType.VACUUM_CLEANER
		};
	}
}
