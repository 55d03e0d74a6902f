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

        /// <summary>
        /// Null when the cloth's art is missing (no prefab with a Cloth at its path);
        /// Skeleton.AttachToSkeleton skips a null cloth, so the zombie is dressed without it.
        /// </summary>
        public static Cloth CreateCloth(ClothData data)
        {
            var prefab = Resources.Load<GameObject>(data.path);
            var prefabCloth = prefab != null ? prefab.GetComponent<Cloth>() : null;
            if (prefabCloth == null)
            {
                Debug.LogWarning($"No art for the cloth {data.name} at {data.path}");
                return null;
            }

            var cloth = Object.Instantiate(prefabCloth);
            cloth.data = data;
            cloth.id = data.id;
            return cloth;
        }
    }
}
