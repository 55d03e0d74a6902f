/*
 * Plain data shapes for the game settings file. GameConfig holds movement, item and bot tuning
 * values that ConfigSave copies into per-parameter defaults. Its Balance member holds the economy
 * coefficients from which GameValues computes rewards and prices.
 */
namespace DeadlyRun.Configs
{
    public sealed class GameConfig
    {
        public static readonly string FileName = "game.json";
        public float[] BrainsDuration;
        public float BasicPlayerRunSpeed; 
        public float WeaponCooldownTime; 
        public float BoosterRespawnTime; 
        public float JumpForce;
        public float LongJumpForce; 
        public float ImmortalityDuration; 
        public float RespawnTime; 
        public float RecoveryTime; 
        public float BoosterSpeedModifier; 
        public float MissileFlyingSpeed; 
        public float MissileBackDistance; 
        public float LegoDistance; 
        public float LegoSpeedDeceleration; 
        public float LegoWidth; 
        public float LegoDensity; 
        public float TobascoRotationSpeed; 
        public float TobascoSpreadAngle; 
        public float TobascoDuration; 
        public float TobascoFlameMaxDistance; 
        public float UfoDuration; 
        public float WingsDuration;
        public Balance Balance;
        public float SlideDistance;
        public float MissileDistance;
        public float DiscoBallDuration;
        public float LandMineRadius;
        /// <summary>
        /// ConfigSave reads indexes 0, 1 and 2, so this array needs at least three entries.
        /// </summary>
        public float [ ] BotStrength;
    }
    public class Balance
    {
        /// <summary>
        /// In GameValues, levels up to 7 use level+SRC while higher levels use ERC flat.
        /// ExpRewardPerPlace divides by ERC-SRC, so the two must differ.
        /// </summary>
        public float SRC;
        public float ERC;
        public float RSPPercent;
        public float ChestPercent;
        public float ClothesPercent;
        public float SBase;
        public float SCLFactor;
        public float SFactor;
        public float FreePerkPercent;
        /// <summary>
        /// Both arrays are indexed by place-1. ACR queries places 1 to 4, so PlacesCoefficients
        /// needs at least four entries.
        /// </summary>
        public float[] PlacesCoefficients;
        public float[] BankCoefficients;
        public float RespinCap;
        /// <summary>
        /// Indexed by pack size-1 in AmountOfCurrencyPackForLevel.
        /// </summary>
        public float[] PackSoftCoefs;
        public float[] PackHardCoefs;
        /// <summary>
        /// Indexed by tier-1 in ClothCost, common and premium respectively.
        /// </summary>
        public float[] CommonTiers;
        public float[] PremiumTiers;
        /// <summary>
        /// Relative quest tier weights. Each tier's reward is its weight's share of the three
        /// summed, applied to QuestPercent of the level-8 budget.
        /// </summary>
        public float QuestTier1;
        public float QuestTier2;
        public float QuestTier3;
        public float QuestPercent;
        public float PFactor;
    }
}
