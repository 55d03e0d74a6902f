/*
 * Unlocks one weapon type in the inventory. Its view shows that weapon's sprite, because
 * GetRewardIcon has none for Weapon. Amount is never set and stays 0.
 */
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Items.PlayerItems;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    public class WeaponReward : Reward
    {
        private readonly PlayerItemType weaponType;
        public override RewardType Type => RewardType.Weapon;
        public override int Amount { get; protected set; }
        public override bool HasAmount => false;

        public override GameObject View
        {
            get
            {
                var icon = Icons.GetIconView();
                icon.sprite = Icons.GetWeaponIcon(weaponType);
                return icon.gameObject;
            }
        }

        public WeaponReward(PlayerItemType weaponType)
        {
            this.weaponType = weaponType;
        }

        public override void Get()
        {
            Inventory.UnblockWeapon(weaponType);
        }
    }
}
