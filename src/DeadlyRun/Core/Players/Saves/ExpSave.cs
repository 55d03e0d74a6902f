/*
 * Holds experience points, whether the current level's reward was given, and plays on the current
 * stage. It is stored under SaveType.Exp and sent to the cloud as itself.
 */
using System;

namespace DeadlyRun.Core.Players.Saves
{
    [Serializable]
    public class ExpSave : ISaveable<ExpSave>
    {
        public int Exp;
        public bool RewardedForLevel;
        public int PlaysOnCurrentStage;
        public SaveType Type { get { return SaveType.Exp; } }
        
        public ISaveable ForCloud ()
        {
            return this;
        }

        public ExpSave(int exp, bool rewardedForLevel, int playsOnCurrentStage)
        {
            Exp = exp;
            RewardedForLevel = rewardedForLevel;
            PlaysOnCurrentStage = playsOnCurrentStage;
        }

        /// <summary>
        /// This is the default record used when no save exists. It starts at 0 exp with the level
        /// reward marked as already given, and PlaysOnCurrentStage stays 0.
        /// </summary>
        public ExpSave ()
        {
            Exp = 0;
            RewardedForLevel = true;
        }

        public override string ToString()
        {
            return string.Format("Type: {0}, Exp: {1}, RewardedForLevel: {2}", Type, Exp, RewardedForLevel);
        }
    }
}
