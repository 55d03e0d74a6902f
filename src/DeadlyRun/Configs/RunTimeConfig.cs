/*
 * Runtime store of tunable player parameters: Init loads them from the local Config save, and each
 * update saves the whole set again. PlayerParamsExtension supplies a display sign and short label
 * per parameter. The behaviour also toggles the tuning panel and offers calls that make one found
 * player or AI controller use a given item.
 */
using System.Collections.Generic;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.BotController;
using DeadlyRun.UI;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Configs
{
    public static class PlayerParamsExtension
    {
        /// <summary>
        /// -1 for recovery and cooldown time, where a smaller number is better; +1 for every other
        /// parameter.
        /// </summary>
        public static int Sign(this PlayerParam param)
        {
            return (param == PlayerParam.RecoveryTime || param == PlayerParam.WeaponCooldownTime) ? -1 : 1;
        }

        /// <summary>
        /// Only five parameters have custom labels; the rest fall back to the enum name.
        /// </summary>
        public static string Description(this PlayerParam param)
        {
// @formatter:off
            switch (param)
            {
                case PlayerParam.RecoveryTime: return "Recovery";
                case PlayerParam.WeaponCooldownTime: return "Cooldown";
                case PlayerParam.Acceleration: return "Boost";
                case PlayerParam.AdditionalXp: return "Bonus XP";
                case PlayerParam.AdditionalCoins: return "Bonus CoinZ";
                default:
                    return param.ToString();
            }
// @formatter:on
        }
        
    }
    
    public class RunTimeConfig : GameGlobalMonoBehaviour<RunTimeConfig>
    {
        [SerializeField]
        [EditorAssigned]
        private GameObject panel;


        /// <summary>
        /// Replaced wholesale in Init. Until then, and for any missing key, GetBasic reads 0.
        /// </summary>
        private IDictionary<PlayerParam, float> configs = new Dictionary<PlayerParam, float>();
        
        protected override void Init()
        {
            // Keeps the loaded save's dictionary by reference, so later updates edit that same
            // object.
            configs = SaveController.LoadLocal<ConfigSave>(SaveType.Config).Key.Configs;


        }

        public float GetBasic(PlayerParam parameter)
        {
            // A missing key reads as 0 instead of throwing.
            return configs.ContainsKey(parameter) ? configs[parameter] : 0;
        }
    
        public void UpdateParameter(PlayerParam parameter, float value)
        {
            // Adds the key or overwrites it, then saves the full dictionary on every single
            // change.
            configs[parameter] = value;
            Save();
        }

        public void SwitchPanel()
        {
            panel.SetActive(!panel.activeSelf);
        }

        private void Save()
        {
            // Wraps the live dictionary in a new ConfigSave, so the saved object shares it rather
            // than copying.
            SaveController.Save(new ConfigSave(configs), false);
        }

        public void UseDisco()
        {
            // Acts on one controller found in the scene; when none exists, the null-conditional
            // call does nothing.
            FindObjectOfType<PlayerAIController>()?.UseWeapon(PlayerItemType.DiscoBall);
        }
        
        public void UseUfo()
        {
            FindObjectOfType<PlayerAIController>()?.UseWeapon(PlayerItemType.Ufo);
        }

        public void UseTobasko()
        {
            FindObjectOfType<PlayerController>()?.UseWeapon(PlayerItemType.Tobasco);
        }
        
        public void UseWings()
        {
            FindObjectOfType<PlayerController>()?.UseWeapon(PlayerItemType.AngelWings);
        }
    }
}
