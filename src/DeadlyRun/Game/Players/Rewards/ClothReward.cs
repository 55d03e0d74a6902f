/*
 * Unlocks one piece of clothing for the player. The unlock is reported to analytics first, and the
 * reward's view shows the cloth's configured icon.
 */
using System;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using static DeadlyRun.Core.Players.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    public class ClothReward : Reward
    {
        private ClothModel cloth;

        public override RewardType Type => RewardType.Clothes;
        public override int Amount { get; protected set; }
        public override bool HasAmount => false;

        public ClothReward(ClothModel cloth)
        {
            this.cloth = cloth;
            Amount = 1;
        }

        public override GameObject View
        {
            get
            {
                // Looks up the config entry whose id matches the cloth and turns its asset path
                // into the form Resources.Load expects: relative to a Resources folder and with no
                // extension. For example, "Assets/Resources/Icons/hat.png" becomes "Icons/hat".
                var path = AppConfig.ClothesConfig.clothes.Find(data => data.id == cloth.Id).iconPath;
                path = path
                    .Replace("Assets/Resources/", "")
                    .Replace(".png", "");
                
                var icon = Icons.GetIconView();
                icon.sprite = Resources.Load<Sprite>(path);
                return icon.gameObject;
            }
        }

        public override string ToString()
        {
            return string.Format("[Cloth#{0}]", cloth.Id);
        }

        public override void Get()
        {
            // Logged as a level-up unlock, marked premium or common by the cloth's own flag.
            Analytics.An.ClothesUnlock(Analytics.ClothesUnlockSource.PlayerLevelUp, cloth.Id, cloth.IsPremium ? Analytics.ClothesPremiumType.Premium : Analytics.ClothesPremiumType.Common);
            Inventory.UnblockCloth(cloth);
        }
    }
}
