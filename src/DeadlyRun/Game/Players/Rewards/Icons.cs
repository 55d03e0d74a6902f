/*
 * Exposes static lookups that read editor-assigned sprites and prefabs through Instance. Rewards
 * use it to build their views. Currency-like rewards get a sprite from GetRewardIcon placed on a
 * new copy of the icon prefab. Boosters, weapons and parameters are looked up by their enum value
 * in lists.
 */
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    public class Icons : GameGlobalMonoBehaviour<Icons>
    {
        [SerializeField, EditorAssigned]
        private Sprite coins;

        [SerializeField, EditorAssigned]
        private Sprite coinsSmall;

        [SerializeField, EditorAssigned]
        private Sprite exp;

        [SerializeField, EditorAssigned]
        private Sprite teeth;

        [SerializeField, EditorAssigned]
        private Sprite key;

        [SerializeField, EditorAssigned]
        private Sprite energy;

        /// <summary>
        /// The parameters, weapons, weaponHits and boosters lists are indexed by casting an enum to
        /// int, so their order in the inspector must follow the enum's numbering. A value past the
        /// end of a list throws ArgumentOutOfRangeException.
        /// </summary>
        [SerializeField, EditorAssigned]
        private List<Sprite> parameters;

        [SerializeField, EditorAssigned]
        private List<Sprite> weapons;

        [SerializeField, EditorAssigned]
        private List<Sprite> weaponHits;

        [SerializeField, EditorAssigned]
        private List<PotionView> boosters;

        [SerializeField, EditorAssigned]
        private Image iconPrefab;
        
        [SerializeField, EditorAssigned]
        private Sprite disconnectIcon;
        
        [SerializeField, EditorAssigned]
        private Sprite shieldIcon;
        
        [SerializeField, EditorAssigned]
        private Sprite finishIcon;

        public static Sprite DisconnectIcon
        {
            get { return Instance.disconnectIcon; }
        }
        
        public static Sprite ShieldIcon
        {
            get { return Instance.shieldIcon; }
        }
        
        public static Sprite FinishIcon
        {
            get { return Instance.finishIcon; }
        }

        public static Sprite GetRewardIcon(RewardType type, bool small = false)
        {
            // Only Coins, Teeth, Exp, EnergyRefill and Key have sprites here. Any other type, such
            // as Weapon, Clothes or Perks, returns null, which is why those rewards override View.
            // The small flag affects Coins only.
            switch (type)
            {
                case RewardType.Coins: return small ? Instance.coinsSmall : Instance.coins;
                case RewardType.Teeth: return Instance.teeth;
                case RewardType.Exp: return Instance.exp;
                case RewardType.EnergyRefill: return Instance.energy;
                case RewardType.Key: return Instance.key;
                default:
                    return null;
            }
        }

        public static Image GetIconView()
        {
            // Each call instantiates a new copy of the prefab, and the caller owns the returned
            // object.
            return Instantiate(Instance.iconPrefab);
        }

        public static PotionView GetBoosterView(BoosterType type)
        {
            return Instantiate(Instance.boosters[(int) type]);
        }

        public static Sprite GetParameterIcon(PlayerParam param)
        {
            return Instance.parameters[(int) param];
        }

        public static Sprite GetWeaponIcon(PlayerItemType type)
        {
            return Instance.weapons[(int) type];
        }

        public static Sprite GetWeaponHitIcon(PlayerItemType type)
        {
            return Instance.weaponHits[(int) type];
        }
    }
}
