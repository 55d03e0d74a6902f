/*
 * An entry in the hit list for one player who used a Lego. It shows the player's name on the left,
 * leaves the right side empty, and uses the Lego's weapon-hit icon.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    using DeadlyRun.Game.Items.PlayerItems;
    using DeadlyRun.Game.Players.Rewards;
    using UnityEngine;

    using Icons = DeadlyRun.Game.Players.Rewards.Icons;

    public class LegoEvent : SinglePlayerEvent
    {
        public LegoEvent(string player) : base(player)
        {
        }

        public override Sprite Icon 
        { 
            get { return Icons.GetWeaponHitIcon(PlayerItemType.Lego); }
        }
    }
}
