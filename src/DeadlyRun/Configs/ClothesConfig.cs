/*
 * Describes the clothes catalogue as a list of ClothData records, with lookups by id and by type
 * and premium flag. Each record also has JSON-ignored properties that read live state from the
 * player's inventory, map the premium flag to an analytics category, and load the icon sprite from
 * Resources.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Utils;
using Newtonsoft.Json;

namespace DeadlyRun.Configs
{
    public class ClothesConfig
    {
        /// <summary>
        /// List.Find returns null when no record has the id. If ids repeat, the first match in list
        /// order wins.
        /// </summary>
        public ClothData ClothById(int id) => clothes.Find(data => data.id == id);

        /// <summary>
        /// Default items are always left out, and premium must match exactly. So premium=false
        /// yields only the non-default common items of that type, in list order.
        /// </summary>
        public List<int> ClothesIdsByType(ClothType type, bool premium) =>
            clothes.Where(data => data.clothType == type && data.premium == premium && !data.isDefault).Select(data => data.id)
                .ToList();
        
        public int maxId = 0;
        public List<ClothData> clothes = new List<ClothData>();
        
        public const string FileName = "clothes.json";
    }
    
    [System.Serializable]
    public class ClothData
    {
        public ClothType clothType;
        public string iconPath;
        public int id;
        public int tier;
        public bool isDefault;
        public string name;
        public string path;

        public bool premium;

        /// <summary>
        /// Not serialized. A cloth counts as opened when the inventory returns a non-null entry for
        /// this id.
        /// </summary>
        [JsonIgnore]
        public bool IsOpened
        {
            get { return Core.Players.Profile.Inventory.GetOpenedClothById(id) != null; }
        }

        [JsonIgnore]
        public Analytics.ClothesPremiumType PremiumType
        {
            get { return premium ? Analytics.ClothesPremiumType.Premium : Analytics.ClothesPremiumType.Common; }
        }

        [JsonIgnore]
        public Core.Players.ClothModel Model
        {
            get { return Core.Players.Profile.Inventory.GetClothById(id); }
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, ClothType: {1}", name, clothType);
        }

        [JsonIgnore]
        public UnityEngine.Sprite Icon
        {
            // Resources.Load wants a path relative to a Resources folder with no extension. E.g.
            // Assets/Resources/Icons/hat.png becomes Icons/hat; an unmatched path loads null.
            get { return UnityEngine.Resources.Load<UnityEngine.Sprite>(iconPath.Replace("Assets/Resources/", "").Replace(".png", "")); }
        }
    }
}
