/*
 * A player's saved costume: one cloth id per cloth type, plus head and jaw indices and a color,
 * stored under SaveType.Costume. ForCloud hands the object itself to the cloud save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players.Saves;
using Newtonsoft.Json;

namespace DeadlyRun.Game.Players.Clothes
{
    [Serializable]
    public class CostumeSave : ISaveable<CostumeSave>
    {
        // A loaded save's clothes replace the defaults the parameterless constructor wears.
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<ClothType, int> Clothes;
        /// <summary>
        /// The parameterless constructor leaves HeadIndex, JawIndex and Color at 0.
        /// </summary>
        public int HeadIndex;
        public int JawIndex;
        public int Color;

        public SaveType Type => SaveType.Costume;

        public ISaveable ForCloud()
        {
            return this;
        }

        public CostumeSave(Dictionary<ClothType, int> clothes, int headIndex, int jawIndex, int color)
        {
            Clothes = clothes;
            HeadIndex = headIndex;
            JawIndex = jawIndex;
            Color = color;
        }

        /// <summary>
        /// A new player wears the default cloth of each type.
        /// </summary>
        public CostumeSave()
        {
            // Only cloths flagged as default are kept, one per type. If several defaults share a
            // type, the first in config order wins, and a type with no default gets no key.
            Clothes = AppConfig.ClothesConfig.clothes.Where(cloth => cloth.isDefault)
                .GroupBy(cloth => cloth.clothType)
                .ToDictionary(group => group.Key, group => group.First().id);
        }
    }
}
