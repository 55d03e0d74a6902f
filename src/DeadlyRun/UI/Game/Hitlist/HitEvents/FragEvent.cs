/*
 * An entry in the hit list involving two players. The killer's name goes on the left and the
 * victim's on the right. The icon is looked up from the stored weapon each time Icon is read.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    using DeadlyRun.Game.Items.PlayerItems;
    using DeadlyRun.Game.Players.Rewards;
    using UnityEngine;

    using Icons = DeadlyRun.Game.Players.Rewards.Icons;

    public class FragEvent : HitEvent
    {
        private readonly PlayerItemType weapon;

        /// <summary>
        /// This is a get-only auto-property, so only the constructor can set it, and the same holds
        /// for RightText.
        /// </summary>
        public override string LeftText
        {
            get;
        }

        public override string RightText
        {
            get;
        }

        public override Sprite Icon
        {
            get { return Icons.GetWeaponHitIcon(weapon); }
        }

        public FragEvent(string killer, string victim, PlayerItemType weapon)
        {
            this.LeftText = killer;
            this.RightText = victim;
            this.weapon = weapon;
        }
    }
}
