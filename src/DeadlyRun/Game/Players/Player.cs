using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.Game.Players
{
	/// <summary>
	/// A runner seen through the items active on it, as the level items that hand it to those items
	/// read it.
	/// </summary>
	public class Player : PlayerController
	{
		/// <summary>
		/// One active item of each type, taken as a list so an item used from it may leave the
		/// player meanwhile.
		/// </summary>
		public List<IPlayerItem> ActiveItems =>
			Enum.GetValues(typeof(PlayerItemType)).Cast<PlayerItemType>()
				.Select(GetActiveItem)
				.Where(item => item != null)
				.ToList();
	}
}
