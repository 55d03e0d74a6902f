/*
 * Loads the player's costume from a costume save and writes it back after every wear, take-off,
 * head or skin change. Each override runs the base PlayerCostume change first, so Save records the
 * costume as it stands after that change.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Game.Players.Clothes
{
    /// <summary>
    /// The player's own costume: every change is saved at once.
    /// </summary>
    public class AutoSaveCostume : PlayerCostume
    {
        private AutoSaveCostume(CostumeSave save)
        {
            // The save's dictionary is copied, so later costume changes leave the loaded save
            // untouched.
            clothes = new Dictionary<ClothType, int>(save.Clothes);
            HeadIndex = save.HeadIndex;
            JawIndex = save.JawIndex;
            Color = save.Color;
        }

        public static async Task<PlayerCostume> Load()
        {
            var save = await SaveController.TryLoadFromCloud<CostumeSave>(SaveType.Costume);
            return new AutoSaveCostume(save);
        }

        public void Save()
        {
            // Each save gets its own copy of the clothes, so later changes don't alter a save
            // already handed over.
            SaveController.Save(new CostumeSave(new Dictionary<ClothType, int>(clothes), HeadIndex, JawIndex, Color));
        }

        public override void Wear(ClothData cloth)
        {
            base.Wear(cloth);
            Save();
        }

        public override void TakeOff(ClothData cloth)
        {
            base.TakeOff(cloth);
            Save();
        }

        public override void RandomHead(Skeleton skeleton)
        {
            base.RandomHead(skeleton);
            Save();
        }

        public override void RandomSkin(Skeleton skeleton)
        {
            base.RandomSkin(skeleton);
            Save();
        }
    }
}
