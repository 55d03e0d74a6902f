using System.Linq;
using DeadlyRun.Configs;
using UnityEngine;

namespace DeadlyRun.Game.Players.Clothes
{
    /// <summary>
    /// Makes the object of a cloth from its prefab (ClothData.path under Resources), ready to be
    /// attached to a skeleton.
    /// </summary>
    public static class ClothesFactory
    {
        /// <summary>
        /// Throws for an id that is not in the clothes config.
        /// </summary>
        public static Cloth CreateCloth(int id)
        {
            return CreateCloth(AppConfig.ClothesConfig.clothes.First(data => data.id == id));
        }

        public static Cloth CreateCloth(ClothData data)
        {
            var clothObject = Object.Instantiate(Resources.Load<GameObject>(data.path));
            var cloth = clothObject.GetComponent<Cloth>() ?? clothObject.AddComponent<Cloth>();
            cloth.data = data;
            cloth.id = data.id;
            return cloth;
        }
    }
}
