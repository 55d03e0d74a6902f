/*
 * Keeps the player's profile as static state that the rest of the game reads through Profile: Load
 * awaits each save-backed component one after another, SaveAll and SaveMoneyCritical write them
 * back, and ForgetAll drops them when the singleton instance is removed. Nothing else here guards
 * the nulls, so Load has to finish before any save method runs. Also here are sound settings kept
 * in PlayerPrefs, the experience and level tracker, the inventory save with its new-player
 * defaults, a cloth model compared by id, and a percentage effect on a player parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Core.Players.Data;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Data;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Clothes;
using DeadlyRun.Game.Players.Energy;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tutorial;
using DeadlyRun.Utils;
using DeadlyRun.Weapons;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// Global singleton whose static properties stay null from startup or ForgetAll until Load
    /// assigns them.
    /// </summary>
    public class Profile : GameGlobalMonoBehaviour<Profile>
    {
        public static Settings Settings { get; set; } = new Settings();

        public static PlayerEnergy Energy { get; private set; }
        public static PlayerCostume Costume { get; private set; }
        public static PlayerInventory Inventory { get; private set; }
        public static Weaponry Weaponry { get; private set; }

        public static List<PlayerItemType> Weapons { get; set; }


        public static PlayerValues LocalPlayerValues { get; private set; }
        public static PlayerTutorial Tutorial { get; private set; }
        public static PlayerData Data { get; private set; }
        public static Wallet Wallet { get; private set; }
        public static UserLevel Level { get; private set; }
        public static PlayerQuests Quests { get; private set; }
        public static Boostery Boostery { get; set; }

        /// <summary>
        /// Settings.Init runs first so both sound keys exist. Data must load before the
        /// localization and analytics calls because they read its language and AB dimension. The
        /// later components are awaited in sequence, not in parallel.
        /// </summary>
        public static async Task Load()
        {
            Settings.Init();
            LocalPlayerValues = new PlayerValues();
            Weaponry = new Weaponry();
            Boostery = new Boostery();

            Data = await PlayerData.Load();
            L10n.Instance.Prepare(Data.Language);

            An.SetAbCustomDimension(Data.ABCustomDimension);
            An.SetLaunchTypeCustomDimension("SL");

            Level = await UserLevel.Load();
            Energy = await PlayerEnergy.Load();
            Inventory = await PlayerInventory.Load();
            Tutorial = await PlayerTutorial.Load();
            Wallet = await Wallet.Load();
            Costume = await AutoSaveCostume.Load();
            Quests = await PlayerQuests.Load();
        }

        /// <summary>
        /// Every component is dereferenced with no null check, so calling this before Load or after
        /// ForgetAll throws. The cast holds because Load assigns an AutoSaveCostume and the setter
        /// is private.
        /// </summary>
        public static void SaveAll()
        {
            Energy.Save();
            (Costume as AutoSaveCostume).Save();
            Inventory.Save();
            Tutorial.Save();
            Data.Save();
            Level.Save();
            Wallet.Save();
            Quests.Save();
        }

        /// <summary>
        /// Writes only the wallet and quests, the subset that carries currency, without the cost of
        /// saving everything else.
        /// </summary>
        public static void SaveMoneyCritical()
        {
            Wallet.Save();
            Quests.Save();
        }

        /// <summary>
        /// Settings and Weapons are not cleared here; only the components that Load builds are
        /// reset.
        /// </summary>
        public static void ForgetAll()
        {
            LocalPlayerValues = null;
            Weaponry = null;
            Boostery = null;

            Data = null;
            Level = null;
            Energy = null;
            Inventory = null;
            Tutorial = null;
            Wallet = null;
            Costume = null;
            Quests = null;
        }

        /// <summary>
        /// Static references are cleared before the base class drops its own instance reference.
        /// </summary>
        public override void RemoveInstanceReference()
        {
            ForgetAll();
            base.RemoveInstanceReference();
        }

        /// <summary>
        /// DeleteAll also wipes the sound settings and the save version key. The in-memory Data is
        /// then saved again and the version key restored. After a 0.1 second tween delay, the menu
        /// controller, this profile and the runtime config objects are destroyed, and the Loading
        /// scene starts the load sequence over.
        /// </summary>
        public void LoadOldAccount()
        {
            PlayerPrefs.DeleteAll();
            Debug.Log($"guid: {Data.Guid}");
            Data.Save();
            PlayerPrefs.SetInt(LocalSaver.VersionKey, LocalSaver.SavesVersion);
            DOVirtual.DelayedCall(0.1f, () =>
            {
                Destroy(MenuSceneController.Instance.gameObject);
                Destroy(Instance.gameObject);
                Destroy(RunTimeConfig.Instance.gameObject);
                SceneManager.LoadScene("Loading");
            });
        }
    }

    /// <summary>
    /// Each flag is stored as an int, 1 for on and 0 for off. A missing key reads as on.
    /// </summary>
    public class Settings
    {
        private const string settingsSfxenabled = "Settings:SfxEnabled";
        private const string settingsMusicenabled = "Settings:MusicEnabled";

        /// <summary>
        /// Writes true only for keys that are absent, so values the player has already set are
        /// kept.
        /// </summary>
        public void Init()
        {
            if (!PlayerPrefs.HasKey(settingsSfxenabled))
                SfxEnabled = true;
            if (!PlayerPrefs.HasKey(settingsMusicenabled))
                MusicEnabled = true;
        }

        public bool SfxEnabled
        {
            get => PlayerPrefs.GetInt(settingsSfxenabled, 1) == 1;
            set => PlayerPrefs.SetInt(settingsSfxenabled, value ? 1 : 0);
        }

        public bool MusicEnabled
        {
            get => PlayerPrefs.GetInt(settingsMusicenabled, 1) == 1;
            set => PlayerPrefs.SetInt(settingsMusicenabled, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Tracks total experience and derives the level from a threshold table built once in the
    /// constructor.
    /// </summary>
    public class UserLevel
    {
        private const int MaxLevel = 50;

        /// <summary>
        /// Slot i - 1 holds the total exp needed to reach level i; the last slot, past MaxLevel, is
        /// int.MaxValue, so no exp reaches it.
        /// </summary>
        private readonly int[] expForLevels = new int[MaxLevel + 1];
        private int exp;
        private int level;
        private int playsOnCurrentStage;
        public ExpInfo PreviousInfo { get; private set; }

        /// <summary>
        /// Below the cap, the range runs from the current level's threshold to the next one's. At
        /// level 1, for example, that is slots 0 and 1, which hold TotalExpForLevel(1) and
        /// TotalExpForLevel(2). At MaxLevel the upper bound is int.MaxValue.
        /// </summary>
        public ExpInfo ExpInfo => level < MaxLevel
            ? new ExpInfo(exp, expForLevels[level - 1], expForLevels[level], level)
            : new ExpInfo(exp, expForLevels[level - 1], int.MaxValue, level);

        public int Level => level;

        public bool RewardedForLevelUp { get; set; }
        public bool NotYetRewardedForLevelUp => !RewardedForLevelUp;

        public event Action<ExpInfo> ExpChanged = delegate { };
        public event Action<int> LevelUp = delegate { };

        public UserLevel(int exp, bool rewardedForLevel, int playsOnCurrentStage)
        {
            this.exp = exp;
            this.playsOnCurrentStage = playsOnCurrentStage;
            RewardedForLevelUp = rewardedForLevel;
            // Fills slots 0 to 49 with TotalExpForLevel(1) to TotalExpForLevel(50), so slot i - 1
            // belongs to level i.
            for (var i = 1; i < expForLevels.Length; i++) expForLevels[i - 1] = GameValues.TotalExpForLevel(i);
            expForLevels[MaxLevel] = int.MaxValue;
            // The level is never saved; it is recomputed from exp on every load.
            level = ExpToLevel(exp);
        }

        public static async Task<UserLevel> Load()
        {
            var save = await SaveController.TryLoadFromCloud<ExpSave>(SaveType.Exp);
            return new UserLevel(save.Exp, save.RewardedForLevel, save.PlaysOnCurrentStage);
        }

        /// <summary>
        /// PreviousInfo is captured before exp changes, so listeners can compare the old and new
        /// ranges.
        /// </summary>
        public void AddExp(int value, CurrencyItemType rewardSource, RaceType raceType)
        {
            Debug.Log("adding exp...");
            PreviousInfo = ExpInfo;

            exp += value;
            // ReSharper disable once InvertIf
            if (exp >= expForLevels[level])
            {
                level = ExpToLevel(exp);
                Debug.Log("Firing level up!");
                LevelUp(level);
                RewardedForLevelUp = false;
                An.LevelUpProfile(Profile.Wallet.GetAmount(CurrencyType.Teeth), Profile.Wallet.GetAmount(CurrencyType.CoinZ), level);
                Profile.Energy.FullRestore(EnergySource.LevelUp, true);
            }

            ExpChanged(ExpInfo);
            Save();
            An.GetXp(value, rewardSource, raceType);
        }

        public void Save()
        {
            SaveController.Save(new ExpSave(exp, RewardedForLevelUp, playsOnCurrentStage), true);
        }

        /// <summary>
        /// Returns the first i for which exp falls in the half-open range from slot i - 1 up to
        /// slot i. With slots holding 0, 100 and 250, for example, exp 120 matches i = 2. If no
        /// range matches, MaxLevel is returned.
        /// </summary>
        private int ExpToLevel(int exp)
        {
            for (var i = 1; i < expForLevels.Length; i++)
                if (expForLevels[i - 1] <= exp && expForLevels[i] > exp)
                    return i;

            return MaxLevel;
        }
    }

    /// <summary>
    /// Serializable snapshot of the inventory, also returned unchanged for the cloud through
    /// ForCloud.
    /// </summary>
    [Serializable]
    public class InventorySave : ISaveable<InventorySave>
    {
        public List<ClothModel> OpenedClothes;
        public List<ClothModel> ClosedClothes;
        public List<PlayerItemType> Weapons;
        public BoostersChest Chest;
        public string LastDailyRewardDate;
        public int Keys;
        public int Tickets;


        public InventorySave(List<ClothModel> openedClothes, List<ClothModel> closedClothes, List<PlayerItemType> weapons, BoostersChest chest, string lastDailyRewardDate, int keys, int tickets)
        {
            OpenedClothes = openedClothes;
            ClosedClothes = closedClothes;
            Weapons = weapons;
            Chest = chest;
            LastDailyRewardDate = lastDailyRewardDate;
            Keys = keys;
            Tickets = tickets;
        }

        /// <summary>
        /// Builds the inventory for a player with no save. Config clothes marked default start
        /// opened and purchased, and every other cloth starts closed.
        /// </summary>
        public InventorySave()
        {
            OpenedClothes = AppConfig.ClothesConfig.clothes.Where(cloth => cloth.isDefault)
                .Select(cloth => new ClothModel(cloth.id, cloth.clothType, cloth.tier, cloth.premium, true, true))
                .ToList();
            ClosedClothes = AppConfig.ClothesConfig.clothes.Where(cloth => !cloth.isDefault)
                .Select(cloth => new ClothModel(cloth.id, cloth.clothType, cloth.tier, cloth.premium))
                .ToList();
            // Every new player starts with these three weapons.
            Weapons = new List<PlayerItemType>
            {
                PlayerItemType.Fish,
                PlayerItemType.AngelWings,
                PlayerItemType.Lego
            };
            Chest = new BoostersChest(8);
            Chest.AddBooster(BoosterType.Speed, 2);
            Chest.AddBooster(BoosterType.Acceleration, 1);
            // Ids listed in AppConfig.DefaultClothes are moved from closed to opened, but they
            // keep the purchased flag they were built with, which is false. Ids that are not among
            // the closed clothes, such as ones already opened, are skipped.
            foreach (var id in AppConfig.DefaultClothes)
            {
                var model = ClosedClothes.FirstOrDefault(model => model.Id == id);
                if (model != null)
                {
                    ClosedClothes.Remove(model);
                    OpenedClothes.Add(model);
                }
            }
        }

        public SaveType Type => SaveType.Inventory;

        public ISaveable ForCloud()
        {
            return this;
        }
    }

    #region ...

    /// <summary>
    /// Equality and hashing depend only on Id, so copies with a different purchase state or tier
    /// still count as the same cloth.
    /// </summary>
    [Serializable]
    public class ClothModel : IEquatable<ClothModel>
    {
        public int Id { get; private set; }

        public ClothType Type { get;  private set; }

        public int Tier { get;  private set; }

        /// <summary>
        /// Recomputed on every read from the premium flag and tier, not stored.
        /// </summary>
        public int Price => GameValues.ClothCost(IsPremium, Tier);

        public bool IsPurchased { get; private set; }
        public int LevelWhenUnblocked { get; private set; }
        public bool IsPremium { get; private set; }
        public bool IsDefault { get; private set; }

        private static int itemCounter;
        private int order;
        
        
        public ClothModel(int id, ClothType type, int tier, bool isPremium, bool isPurchased = false, bool isDefault = false)
        {
            Id = id;
            Type = type;
            Tier = tier;
            IsPremium = isPremium;
            IsDefault = isDefault;
            IsPurchased = isPurchased;
        }

        /// <summary>
        /// Sets the unlock level and order after construction, because the constructor does not
        /// take them.
        /// </summary>
        public void Init(int level, int order = 0)
        {
            LevelWhenUnblocked = level;
            this.order = order;
        }

        public void Purchase()
        {
            IsPurchased = true;
        }

        public override string ToString()
        {
            return $"Id: {Id}, Type: {Type}, IsPurchased: {IsPurchased}, LevelWhenUnblocked: {LevelWhenUnblocked}, IsPremium: {IsPremium}";
        }

        /// <summary>
        /// Only Id is compared. List.Remove in InventorySave uses this method to find the model to
        /// remove.
        /// </summary>
        public bool Equals(ClothModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ClothModel) obj);
        }

        /// <summary>
        /// Returning Id matches the Id-only equality, so equal models hash the same in sets and
        /// dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }

        /// <summary>
        /// Here Equals resolves to object.Equals, which checks references and nulls before calling
        /// the virtual Equals, so == does not call itself again.
        /// </summary>
        public static bool operator ==(ClothModel left, ClothModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ClothModel left, ClothModel right)
        {
            return !Equals(left, right);
        }
    }
    #endregion

    #region ...

    /// <summary>
    /// A percentage change applied to one player parameter.
    /// </summary>
    [Serializable]
    public class Effect
    {
        public Effect(PlayerParam parameter, float value)
        {
            Parameter = parameter;
            Value = value;
        }

        public PlayerParam Parameter { get; set; }
        public float Value { get; set; }

        /// <summary>
        /// Positive values get an explicit plus sign: 5 becomes "+5%", -3 becomes "-3%" and 0
        /// becomes "0%".
        /// </summary>
        public string FormattedValue => Value > 0f ? $"+{Value}%" : $"{Value}%";

        public override string ToString()
        {
            return $"Parameter: {Parameter}, Value: {Value}";
        }
    }
    #endregion
}
