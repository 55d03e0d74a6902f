/*
 * Stores a costume with at most one cloth id per ClothType, plus head, jaw and color indices.
 * UpdateView rebuilds a skeleton from this data: it strips the old clothes, attaches new ones
 * built by ClothesFactory, then applies the head and skin color through the ZombieSkin singleton.
 * Wearing a cloth replaces any cloth of the same type.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.UI;
using DeadlyRun.Utils;

namespace DeadlyRun.Game.Players.Clothes
{
    public class PlayerCostume
    {
        /// <summary>
        /// Keyed by cloth type, so each type holds a single cloth id.
        /// </summary>
        protected IDictionary<ClothType, int> clothes = new Dictionary<ClothType, int>();

        public int HeadIndex { get; protected set; }

        public int JawIndex { get; protected set; }

        public int Color { get; protected set; }

        /// <summary>
        /// Builds a new list on each read, in dictionary value order.
        /// </summary>
        public List<int> CostumeIds => clothes.Values.ToList();

        public void UpdateView(Skeleton skeleton)
        {
            DressUp(skeleton);
            GameGlobalMonoBehaviour<ZombieSkin>.Instance.UpdateHead(skeleton, HeadIndex, JawIndex);
            GameGlobalMonoBehaviour<ZombieSkin>.Instance.UpdateSkin(skeleton, Color);
        }

        public bool HasClothOfType(ClothType type)
        {
            return clothes.ContainsKey(type);
        }

        public int GetWearedCloth(ClothType type)
        {
            // A missing type returns 0, the default that TryGetValue leaves in the out value.
            clothes.TryGetValue(type, out int cloth);
            return cloth;
        }

        public void DressUp(Skeleton skeleton)
        {
            // The skeleton is cleared first so pieces from an earlier costume do not remain.
            skeleton.RemoveAllClothes();
            List<Cloth> allClothes = CreateAllClothes();
            foreach (Cloth cloth in allClothes)
            {
                skeleton.AttachToSkeleton(cloth);
            }
        }

        public List<Cloth> CreateAllClothes()
        {
            // Each call builds new Cloth objects through the factory.
            return clothes.Values.Select(ClothesFactory.CreateCloth).ToList();
        }

        public virtual void Wear(ClothData cloth)
        {
            clothes[cloth.clothType] = cloth.id;
        }

        public virtual void TakeOff(ClothData cloth)
        {
            clothes.Remove(cloth.clothType);
        }

        public void Clear()
        {
            clothes.Clear();
        }

        public virtual void RandomHead(Skeleton skeleton)
        {
            ZombieSkin zombieSkin = GameGlobalMonoBehaviour<ZombieSkin>.Instance;
            HeadIndex = zombieSkin.RandomHeadIndex();
            JawIndex = zombieSkin.RandomJawIndex();
            zombieSkin.UpdateHead(skeleton, HeadIndex, JawIndex);
        }

        public virtual void RandomSkin(Skeleton skeleton)
        {
            ZombieSkin zombieSkin = GameGlobalMonoBehaviour<ZombieSkin>.Instance;
            Color = zombieSkin.RandomColorIndex(Color);
            zombieSkin.UpdateSkin(skeleton, Color);
        }

        /// <summary>
        /// Ids missing from the clothes config are skipped, and a later id of the same type
        /// replaces an earlier one. This writes the dictionary directly, so subclass overrides of
        /// Wear(ClothData) do not run.
        /// </summary>
        public void Wear(int[] clothesId)
        {
            foreach (int id in clothesId)
            {
                ClothData clothData = AppConfig.ClothesConfig.clothes.FirstOrDefault(data => data.id == id);
                if (clothData != null)
                {
                    clothes[clothData.clothType] = id;
                }
            }
        }
    }
}
