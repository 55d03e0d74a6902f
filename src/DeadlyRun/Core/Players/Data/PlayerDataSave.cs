/*
 * Serializable player profile record saved as SaveType.PlayerData, and ForCloud returns the same
 * instance for cloud saving. The full constructor restores every field. The parameterless one
 * makes a fresh profile with a random name, seed and test group plus the device language.
 */
using System;
using DeadlyRun.Core.Players.Saves;
using Facebook.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeadlyRun.Core.Players.Data
{
    [Serializable]
    public class PlayerDataSave : ISaveable<PlayerDataSave>
    {
        public string Name;
        public string Guid;
        public AccessToken Token;
        public bool HasNewClothes;
        public int RandomSeed;
        public SystemLanguage Language;
        
        public int ABCustomDimension { get; private set; }

        public SaveType Type => SaveType.PlayerData;

        public ISaveable ForCloud()
        {
            return this;
        }

        public PlayerDataSave(string name, bool hasNewClothes, string guid, int seed, AccessToken token, SystemLanguage language, int ab)
        {
            Name = name;
            Token = token;
            Guid = guid;
            RandomSeed = seed;
            HasNewClothes = hasNewClothes;
            Language = language;
            ABCustomDimension = ab;
        }

        public PlayerDataSave()
        {
            // Random.value lies in [0, 1], so the number falls between 10000 and 95000. For
            // example, 0.5 gives Player#52500.
            Name = "Player#" + (10000 + (int)(Random.value * 85000));
            Language = Application.systemLanguage;
            RandomSeed = Random.Range(0, int.MaxValue);
            // The integer Random.Range excludes its upper bound, so the value is 0 to 15.
            ABCustomDimension = Random.Range(0, 16);
        }
    }

}
