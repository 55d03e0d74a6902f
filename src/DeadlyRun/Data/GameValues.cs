/*
 * Economy and progression formulas built on the Balance coefficients of AppConfig.GameConfig. They
 * cover experience per level and place, coin rewards, reroll, chest, pack, cloth, quest and perk
 * prices. Most prices derive from SLBank, a per-level coin budget, and ACR, the average races
 * needed to clear a level over places 1 to 4. Levels above 7 are flat, several values are pinned
 * to level 8, and results are snapped to multiples by MFloorN and MCeilN.
 */
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Energy;
using DeadlyRun.Game.Players.Store;
using UnityEngine;

namespace DeadlyRun.Data
{
    public class GameValues
    {
        /// <summary>
        /// place is 1-based. The divisor is 8*(SRC+level)/(ERC-SRC) up to level 7, else ERC. E.g.
        /// SRC=1, ERC=9, level 3 and place coefficient 2 give a divisor of 4; 2/4*(750/4)=93.75,
        /// which rounds to 94.
        /// </summary>
        public static int ExpRewardPerPlace(int level, int place)
        {
            Balance balance = AppConfig.GameConfig.Balance;
            float x1 = (level <= 7) ? 8 * (balance.SRC + level) / (balance.ERC - balance.SRC) : balance.ERC;
            return (int)Mathf.Round(balance.PlacesCoefficients[place - 1] / 4f * (ExpToNextLevel(level) / x1));
        }

        public static int TotalExpForLevel(int level)
        {
            int total = 0;

            // Sums levels 1 to level-1, so level 1 gives 0 and level 3 gives 250+500=750.
            for (int i = 1; i < level; i++)
            {
                total += ExpToNextLevel(i);
            }

            return total;
        }
        
        public static int PickUpPrize()
        {
            return 10;
        }

        private static int ExpToNextLevel(int level)
        {
            // 250 per level up to level 7 (level 7 needs 1750), then a flat 2000.
            return (level <= 7) ? level * 250 : 2000;
        }

        /// <summary>
        /// Budget is SBase*(x^SCLFactor + x*SFactor), with x=level+SRC up to level 7, else ERC.
        /// </summary>
        private static float SLBank(float level)
        {
            Balance balance = AppConfig.GameConfig.Balance;
            float x1 = (level <= 7) ? level + balance.SRC : balance.ERC;

            return balance.SBase * (Mathf.Pow(x1, balance.SCLFactor) + x1 * balance.SFactor);
        }

        private static int RacesToCompleteLevel(int level, int place)
        {
            // Divides in float and rounds up, so a partial race counts as a whole one; e.g. 750
            // needed at 94 per race gives 8.
            return Mathf.CeilToInt((float)ExpToNextLevel(level) / ExpRewardPerPlace(level, place));
        }

        /// <summary>
        /// Mean of RacesToCompleteLevel for places 1 to 4.
        /// </summary>
        private static float ACR(int level)
        {
            float sum = 0;
            for (int i = 1; i <= 4; i++)
            {
                sum += RacesToCompleteLevel(level, i);
            }

            return sum / 4;
        }

        private static float CoinsPerAverageTier(int level)
        {
            return SLBank(level) / ACR(level);
        }

        public static int MoneyForPlace(int level, int place)
        {
            // Race budget per average race, divided by the place's bank coefficient, floored to a
            // multiple of 5.
            return MFloorN(CBR(level) / ACR(level) / AppConfig.GameConfig.Balance.BankCoefficients[place - 1], 5);
        }

        public static float RespinCap(int level)
        {
            return SLBank(level) * AppConfig.GameConfig.Balance.RespinCap / 100;
        }
            

        public static int RerollCost(int level)
        {
            // Twice the respin budget per race, rounded to the nearest 10 by adding 0.5 before
            // truncating. E.g. 134 gives 130 and 136 gives 140.
            float x = RespinCap(level) / ACR(level) * 2;
            return ((int)(x / 10 + 0.5f)) * 10;
        }

        public static int KeysCost()
        {
            return 10;
        }

        public static int FullChargeCost()
        {
            PlayerEnergy energy = Profile.Energy;
            // Cost is one per missing energy point.
            return energy.Slots - energy.Points;
        }

        public static int PremPLev()
        {
            return 10;
        }

        public static int ChestV(int level)
        {
            // Truncates the budget to int first, then takes ChestPercent/200 of it; e.g. 5000 with
            // ChestPercent 10 gives 250.
            return (int)((int) SLBank(level) * AppConfig.GameConfig.Balance.ChestPercent / 200);
        }
        
        public static int TeethInChest (int level)
        {
            // Ignores level and always yields 5 (10*0.5).
            return (int)(PremPLev() * 0.5f);
        }

        public static int CBR(int level)
        {
            // Level budget minus the chest value and the three quest rewards. The quest rewards
            // always come from the level-8 budget.
            return (int)(SLBank(level) - ChestV(level) - (CFQ(0) + CFQ(1) + CFQ(2)));
        }
        
       

        /// <summary>
        /// size is 1-based and level is unused. Soft packs scale the level-8 race budget and floor
        /// to 100. Hard packs scale PremPLev, and the ad pack is 4% of the level-8 race budget
        /// floored to 10. Any other type throws.
        /// </summary>
        public static int AmountOfCurrencyPackForLevel(int level, int size, ShopItemType type)
        {
            Balance balance = AppConfig.GameConfig.Balance;
            switch (type)
            {
                case ShopItemType.CoinsPackSoft:
                    return MFloorN(balance.PackSoftCoefs[size - 1] * CBR(8), 100);
                case ShopItemType.CoinsPackHard:
                    return MFloorN(balance.PackHardCoefs[size - 1] * PremPLev(), 1);
                case ShopItemType.CoinsPackForAd:
                    return MFloorN(0.04f * CBR(8), 10);
                default:
                    throw new System.ArgumentOutOfRangeException("type");
            }
        }

        public static int ClothesCap()
        {
            return (int)(AppConfig.GameConfig.Balance.ClothesPercent * SLBank(8) / 100);
        }


        /// <summary>
        /// tier is 1-based. Premium prices scale PremPLev, common ones scale ClothesCap, and both
        /// are rounded up to a multiple of 10.
        /// </summary>
        public static int ClothCost(bool premium, int tier)
        {
            Balance balance = AppConfig.GameConfig.Balance;
            float result;
            if (premium)
            {
                result = PremPLev() * balance.PremiumTiers[tier - 1];
            }
            else
            {
                result = ClothesCap() * balance.CommonTiers[tier - 1];
            }

            return MCeilN(result, 10);
        }
        
        /// <summary>
        /// E.g. MFloorN(347, 5) is 345, and MCeilN(341, 10) is 350.
        /// </summary>
        private static int MFloorN(float m, int n)
        {
            return Mathf.FloorToInt(m / n) * n;
        }

        private static int MCeilN(float m, int n)
        {
            return Mathf.CeilToInt(m / n) * n;
        }

        /// <summary>
        /// tier here is 0-based (0 to 2), unlike the 1-based indexes elsewhere in this class.
        /// </summary>
        public static int CFQ(int tier)
        {
            return RewardForQuestTier(tier);
        }

        /// <summary>
        /// E.g. weights 1, 2, 3 with budget 6000 and QuestPercent 0.3 give tier index 1 a reward of
        /// 6000*0.3*2/6=600. Here QuestPercent is used as a fraction.
        /// </summary>
        public static int RewardForQuestTier(int tier)
        {
            Balance balance = AppConfig.GameConfig.Balance;
            float[] tiers = {balance.QuestTier1, balance.QuestTier2, balance.QuestTier3};

            float sum = tiers.Sum();
            float size = SLBank(8);

            return MFloorN(size * balance.QuestPercent * tiers[tier] / sum, 10);
        }
        
       // S_I^cap = S_L(8) - S_R^cap - S_C^cap
        private static int SICap()
        {
            return (int)(SLBank(8) - RespinCap(8) - ClothesCap());
        }
        
        
        public static int PerkCost()
        {
            // P_cost = M_floor (10; (P_factor×S_I^cap)/ACR(8))
            return MFloorN(AppConfig.GameConfig.Balance.PFactor  * SICap () / ACR(8), 10);
        }

        public static int FreePerk(int level)
        {
            return (int) (ACR(level) * 3 * AppConfig.GameConfig.Balance.FreePerkPercent);
        }

        //!!! Arena !!!

        public static int ArenaTicketCost
        {
            get { return 1000; }
        }
        
        /// <summary>
        /// An index outside 1 to 4 throws. The reward scales the fixed 1000 ticket cost.
        /// </summary>
        public static int GetRewardForArenaPlace(int place)
        {
            // place is 1-based, from 1 to 4.
            float[] coefficients = {1.75f, 1.25f, 0.7f, 0.1f};
            return (int)(coefficients[place - 1] * ArenaTicketCost);
        }
        /// <summary>
        /// Fixed table; any place other than 1 to 3, including 0 or 5, returns 100 rather than
        /// throwing.
        /// </summary>
        public static int CoinsRewardInArena(int place)
        {
            switch (place)
            {
                case 1: return 1750;
                case 2: return 1250;
                case 3: return 700;
                default: return 100;
            }
        }
    }
}
