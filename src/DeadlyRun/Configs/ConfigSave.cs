/*
 * Save record of tunable player parameters keyed by PlayerParam, stored under SaveType.Config. One
 * constructor wraps an existing dictionary; RunTimeConfig uses it each time it saves its live
 * values. The parameterless constructor seeds every listed key from AppConfig.GameConfig, so that
 * config must already be loaded when it runs. The same object serves as the cloud copy.
 */
using System.Collections.Generic;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Utils;

namespace DeadlyRun.Configs
{
    [System.Serializable]
    public class ConfigSave : ISaveable<ConfigSave>
    {
        public SaveType Type
        {
            get { return SaveType.Config; }
        }

        /// <summary>
        /// The cloud copy is this very object, not a separate instance.
        /// </summary>
        public ISaveable ForCloud()
        {
            return this;
        }

        /// <summary>
        /// The private setter means that after construction only the dictionary's contents change;
        /// RunTimeConfig edits them through UpdateParameter.
        /// </summary>
        public IDictionary<PlayerParam, float> Configs { get; private set; }

        /// <summary>
        /// Keeps the caller's dictionary reference, so later edits to it show up in this save.
        /// </summary>
        public ConfigSave(IDictionary<PlayerParam, float> configs)
        {
            Configs = configs;
        }
        
        public ConfigSave()
        {
            GameConfig gameConfig = AppConfig.GameConfig;
            // Some keys take differently named settings: Acceleration comes from
            // BoosterSpeedModifier and TobascoDistance from TobascoFlameMaxDistance. BotStrength
            // needs at least three entries or the indexing below throws.
            Configs = new Dictionary<PlayerParam, float>
            {
                [PlayerParam.Speed] = gameConfig.BasicPlayerRunSpeed,
                [PlayerParam.Jump] = gameConfig.JumpForce,
                [PlayerParam.LongJump] = gameConfig.LongJumpForce,
                [PlayerParam.WeaponCooldownTime] = gameConfig.WeaponCooldownTime,
                [PlayerParam.RecoveryTime] = gameConfig.RecoveryTime,
                [PlayerParam.RespawnTime] = gameConfig.RespawnTime,
                [PlayerParam.Acceleration] = gameConfig.BoosterSpeedModifier,
                [PlayerParam.WingsDuration] = gameConfig.WingsDuration,
                [PlayerParam.TobascoDuration] = gameConfig.TobascoDuration,
                [PlayerParam.TobascoDistance] = gameConfig.TobascoFlameMaxDistance,
                [PlayerParam.UfoDuration] = gameConfig.UfoDuration,
                [PlayerParam.LegoDeceleration] = gameConfig.LegoSpeedDeceleration,
                [PlayerParam.ImmortalityDuration] = gameConfig.ImmortalityDuration,
                [PlayerParam.SlideDistance] = gameConfig.SlideDistance,
                [PlayerParam.MissileDistance] = gameConfig.MissileDistance,
                [PlayerParam.LandMineRadius] = gameConfig.LandMineRadius,
                [PlayerParam.DiscoBallDuration] = gameConfig.DiscoBallDuration,
                [PlayerParam.FirstBotStrength] = gameConfig.BotStrength[0],
                [PlayerParam.SecondBotStrength] = gameConfig.BotStrength[1],
                [PlayerParam.ThirdBotStrength] = gameConfig.BotStrength[2],
            };
        }
    }
}
