/*
 * The base of every entry in the hit list: a left text, a right text and an icon, which
 * HitRecord.Init copies into its widgets.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    using DeadlyRun.Game.Items.PlayerItems;
    using UnityEngine;

    public abstract class HitEvent
    {
        public abstract string LeftText { get; }
        public abstract string RightText { get; }
        public abstract Sprite Icon { get; }

        /// <summary>
        /// Maps an item a player used to its one-player event. AngelWings gives a ShieldEvent. Any
        /// item type not listed throws ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public static HitEvent CreateUseEvent(PlayerItemType type, string player)
        {
            switch (type)
            {
                case PlayerItemType.DiscoBall:
                    return new DiscoBallEvent(player);
                case PlayerItemType.Lego:
                    return new LegoEvent(player);
                case PlayerItemType.AngelWings:
                    return new ShieldEvent(player);
                default:
                    throw new System.ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
