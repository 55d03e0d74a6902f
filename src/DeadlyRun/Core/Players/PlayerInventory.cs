/*
 * Holds the player's clothes, weapons, keys, tickets, boosters chest and last daily reward date,
 * and saves them as one InventorySave. Load pulls that save through
 * SaveController.TryLoadFromCloud, which returns the newer of the local and cloud copies. Load
 * then builds the combined clothes list and subscribes Save to the chest's Modified event. Every
 * mutator here ends by calling Save, which writes locally and to the cloud when the player has a
 * Guid. Clothes move from the closed list to the opened list when unlocked. Random costume helpers
 * pick at most one cloth per type from Hat through Back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tools;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.Core.Players
{
    public class PlayerInventory
    {
        /// <summary>
        /// Both events start with an empty delegate, so raising them is valid without subscribers.
        /// </summary>
        public event Action<int> KeysAmountChanged = delegate { };
        public event Action<int> TicketsAmountChanged = delegate { };

        /// <summary>
        /// closedClothes and openedClothes are kept apart by UnblockCloth; allClothes is built once
        /// in Load as their union and is not updated afterward.
        /// </summary>
        private List<ClothModel> closedClothes;
        private int keys;
        private List<ClothModel> openedClothes;
        private List<ClothModel> allClothes;
        
        private List<PlayerItemType> weapons;
        public string LastDailyRewardDate { get; private set; }

        public int Keys
        {
            get { return keys; }
            set
            {
                keys = value;
                KeysAmountChanged(keys);
                Save();
            }
        }
        
        public int Tickets { get; private set; }

        public List<PlayerItemType> Weapons => weapons;

        /// <summary>
        /// When a game mode is active and allows all weapons, this returns the weaponry's full list
        /// instead of the owned weapons.
        /// </summary>
        public List<PlayerItemType> CurrentlyAvailableWeapons
        {
            get
            {
                var mode = MenuSceneController.Instance.GameMode;
                if (mode == null) return weapons;
                return mode.AreAllWeaponsAvailable ? Profile.Weaponry.Weapons : weapons;
            }
        }

        public BoostersChest Chest { get; private set; }

        public ClothModel GetClothById(int id)
        {
            return allClothes.Find(model => model.Id == id);
        }

        public ClothModel GetOpenedClothById(int id)
        {
            return openedClothes.Find(cloth => cloth.Id == id);
        }

        public void UpdateTickets(int delta)
        {
            // The count is clamped at zero; for example, 2 tickets with a delta of -5 gives 0, not
            // -3.
            Tickets = Mathf.Max(0, Tickets + delta);
            TicketsAmountChanged(Tickets);
            Save();
        }

        public List<ClothModel> GetRandomClosedClothes(int count, bool premium)
        {
            
            // Premium and non-premium clothes are drawn from separate pools, and only clothes that
            // are still closed are candidates.
            var pack = premium ? closedClothes.Where(model => model.IsPremium).ToList() : closedClothes.Where(model => !model.IsPremium).ToList();
            return pack.RandomElementsOrDefault(count);
        }

        public void UnblockWeapon(PlayerItemType type)
        {
            weapons.Add(type);
            Save();
        }

        public void UpdateLastDailyRewardDate(string date)
        {
            Debug.Log(string.Format("updating date: {0}", date));
            LastDailyRewardDate = date;
            Save();
        }

        public static async Task<PlayerInventory> Load()
        {
            var inv = new PlayerInventory();
            var save = await SaveController.TryLoadFromCloud<InventorySave>(SaveType.Inventory);
            inv.openedClothes = save.OpenedClothes;
            inv.closedClothes = save.ClosedClothes;
            // Union removes duplicates, so a cloth present in both saved lists appears once.
            inv.allClothes = inv.openedClothes.Union(inv.closedClothes).ToList();


            inv.weapons = save.Weapons;

            inv.Chest = save.Chest;

            inv.LastDailyRewardDate = save.LastDailyRewardDate;

            inv.Tickets = save.Tickets;
            // The backing field is set directly so loading does not raise KeysAmountChanged or
            // trigger a save.
            inv.keys = save.Keys;
            
            // Any change to the chest saves the whole inventory.
            inv.Chest.Modified += inv.Save;
            
            return inv;
        }

        /// <summary>
        /// Candidates are opened, purchased clothes whose ids are not in actualCostume, and at most
        /// one cloth is picked per type.
        /// </summary>
        public List<int> RandomCostume(List<int> actualCostume)
        {
            var list = new List<int>();
            for (var type = ClothType.Hat; type <= ClothType.Back; type++)
            {
                AddRandomCloth(type, openedClothes, list, actualCostume);
            }

            return list;
        }

        /// <summary>
        /// Here costume is the list being filled and list is the exclusion list, which
        /// RandomCostume passes in as actualCostume.
        /// </summary>
        private void AddRandomCloth(ClothType type, List<ClothModel> from, List<int> costume, List<int> list)
        {
            var cl = (from cloth in @from where cloth.Type == type && !list.Contains(cloth.Id) && cloth.IsPurchased select cloth).ToList();
            // Range with int bounds excludes the upper bound, so the result is -1 to Count-1, and
            // -1 leaves this slot empty. With 3 candidates there is a 1 in 4 chance of no cloth;
            // with none, Range(-1, 0) always gives -1.
            var ind = UnityEngine.Random.Range(-1, cl.Count);
            if(ind != -1) costume.Add(cl[ind].Id);
        }

        public void UnblockCloth(ClothModel cloth)
        {
            // A cloth that is already opened is not added twice, but Save still runs.
            if (!openedClothes.Contains(cloth))
            {
                openedClothes.Add(cloth);
                closedClothes.Remove(cloth);
            }

            Save();
        }

        public void PurchaseCloth(ClothModel cloth)
        {
            cloth.Purchase();
            Save();
        }

        public void Save()
        {
            SaveController.Save(new InventorySave(openedClothes, closedClothes, weapons, Chest,
                LastDailyRewardDate, keys, Tickets));
        }

        public int[] GenerateCostumeForBot()
        {
            var list = new List<int>();
            for (var type = ClothType.Hat; type <= ClothType.Back; type++)
            {
                // Bots draw from every known cloth, whether opened, purchased or not, using the
                // same -1 chance of an empty slot.
                var cl = (from cloth in allClothes where cloth.Type == type select cloth).ToList();
                var ind = UnityEngine.Random.Range(-1, cl.Count);
                if (ind != -1) list.Add(cl[ind].Id);
            }

            return list.ToArray();
        }

        public void UnblockAll()
        {
            // A copy is iterated because UnblockCloth removes items from closedClothes.
            var cl = closedClothes.ToList();
            cl.ForEach(UnblockCloth);
        }

        public void RemoveDefaultClothes(List<int> costume)
        {
            // This drops default clothes that the given costume does not wear, matching them by
            // Id. The dropped clothes are not moved back to closedClothes.
            var toRemove = openedClothes
                .Where(cloth => cloth.IsDefault && !costume.Contains(cloth.Id)).ToList();

            openedClothes
                .RemoveAll(model => toRemove.Any(clothModel => clothModel.Id == model.Id));
            Save();
        }

        public void SpendTicket()
        {
            Tickets = Mathf.Max(0, Tickets - 1);
            TicketsAmountChanged(Tickets);
            Save();
        }
    }
}
