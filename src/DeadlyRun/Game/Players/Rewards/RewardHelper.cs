/*
 * Builds the reward sets handed out for chests, the daily reward, the tutorial, races, arenas,
 * level-ups and a Facebook connect. Chest generation builds nine slots, each a list of rewards,
 * from level-scaled values and the player's inventory and energy. When nothing new is left it
 * falls back from clothes to boosters, and from weapons to clothes or boosters. It then shuffles
 * the slots and moves a weapon slot to the front. The other factories return short lists that
 * depend on finishing place.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Data;
using DeadlyRun.Tools;
using UnityEngine;
using Random = UnityEngine.Random;
using CurrencyType = DeadlyRun.Game.Players.Wallet.CurrencyType;
using PlayerItemType = DeadlyRun.Game.Items.PlayerItems.PlayerItemType;

namespace DeadlyRun.Game.Players.Rewards
{
    public class RewardHelper
    {
        /// <summary>
        /// Always returns nine lists. With ChestV(level) = 100, the coin slots hold 200, 150, 100
        /// and 100. The 1.5 factor is truncated by the int cast, so 101 gives 151.
        /// </summary>
        public static List<List<Reward>> GenerateChestsRewards()
        {
            var level = Level.Level;

            var rewards = new List<List<Reward>>();

            AddAsList(rewards, new CurrencyReward(CurrencyType.CoinZ, 2 * GameValues.ChestV(level), Analytics.CurrencyItemType.Chest));
            AddAsList(rewards, new CurrencyReward(CurrencyType.CoinZ, (int) (1.5f * GameValues.ChestV(level)), Analytics.CurrencyItemType.Chest));
            AddAsList(rewards, GenerateWeaponReward());
            AddAsList(rewards, new CurrencyReward(CurrencyType.Teeth, GameValues.TeethInChest(level), Analytics.CurrencyItemType.Chest));
            AddAsList(rewards, new CurrencyReward(CurrencyType.CoinZ, GameValues.ChestV(level), Analytics.CurrencyItemType.Chest));
            AddAsList(rewards, new CurrencyReward(CurrencyType.CoinZ, GameValues.ChestV(level), Analytics.CurrencyItemType.Chest));

            // When energy is already full, this slot holds 5 teeth instead of a refill.
            if (Profile.Energy.IsFull)
                AddAsList(rewards, new CurrencyReward(CurrencyType.Teeth, 5, Analytics.CurrencyItemType.Chest));
            else
                AddAsList(rewards, new RefillEnergyReward());

            // Two groups of common clothes are drawn together so they share no piece. A group that
            // comes back empty is replaced by a booster.
            var clothRewards = GenerateClothesRewards(2, false);
            if (clothRewards[0].Any())
                AddAsList(rewards, clothRewards[0]);
            else
                AddAsList(rewards, GenerateBoosterReward());

            if (clothRewards[1].Any())
                AddAsList(rewards, clothRewards[1]);
            else
                AddAsList(rewards, GenerateBoosterReward());

            // After shuffling, the first slot containing a Weapon reward moves to index 0. If
            // GenerateWeaponReward fell back to a cloth or booster, no slot matches and the
            // shuffled order stays.
            rewards.Shuffle();

            var weaponReward = rewards.FirstOrDefault(list => list.Any(reward => reward.Type == RewardType.Weapon));
            if (weaponReward != null)
            {
                rewards.Remove(weaponReward);
                rewards.Insert(0, weaponReward);
            }

            return rewards;
        }

        private static Reward GenerateBoosterReward()
        {
            var level = Level.Level;
            var list = Profile.Boostery.GetAvailableBoosters(level);
            var boosterType = list.RandomElement();
            var amount = GameValues.FreePerk(level);

            return new BoosterReward(boosterType, amount);
        }

        private static Reward GenerateWeaponReward()
        {
            // Weapons are offered in the fixed order below, each once its level is reached and
            // only if not owned. For example, at level 5 with Tobasco and ProximityMine owned, the
            // result is Missile.
            var level = Level.Level;
            var availableWeapons = Inventory.Weapons;
            
            //available level 1
            if (level >= 1 && !availableWeapons.Contains(PlayerItemType.Tobasco))
                return new WeaponReward(PlayerItemType.Tobasco);

            //available level 2
            if (level >= 2 && !availableWeapons.Contains(PlayerItemType.ProximityMine))
                return new WeaponReward(PlayerItemType.ProximityMine);

            //available level 4
            if (level >= 4 && !availableWeapons.Contains(PlayerItemType.Missile))
                return new WeaponReward(PlayerItemType.Missile);

            //available level 6
            if (level >= 6 && !availableWeapons.Contains(PlayerItemType.Ufo))
                return new WeaponReward(PlayerItemType.Ufo);

            //available level 8
            if (level >= 8 && !availableWeapons.Contains(PlayerItemType.DiscoBall))
                return new WeaponReward(PlayerItemType.DiscoBall);

            // Generate reward cloth
            var clothRewards = GenerateClothesRewards(1, true);
            // With every eligible weapon owned, one premium cloth is offered. Two or three are
            // drawn but only the first is used, and an empty draw leads to a booster.
            if (clothRewards [0].Any())
                return clothRewards[0][0];

            // Generate booster reward
            return GenerateBoosterReward();
        }

        private static List<Reward>[] GenerateClothesRewards(int rewardsCount, bool premium)
        {
            // Each group size is 2 or 3 with about even odds. The sizes are summed so that all
            // clothes are drawn in one call.
            int[] clothCounts = Enumerable.Repeat(0, rewardsCount).Select(i => Random.value > 0.5 ? 2 : 3).ToArray();
            int totalClothesCount = clothCounts.Sum();
            var clothes = Inventory.GetRandomClosedClothes(totalClothesCount, premium);
            var allRewards = new List<Reward>[rewardsCount];
            for (int i = 0; i < rewardsCount; ++i)
            {
                List<ClothModel> rewardClothes = clothes.Take(clothCounts[i]).ToList();
                // Taken pieces leave the pool so the next group cannot repeat them. When the pool
                // runs short, later groups get fewer pieces or none.
                clothes.RemoveAll(model => rewardClothes.Contains(model));
                allRewards[i] = rewardClothes.Select(model => (Reward) new ClothReward(model)).ToList();
            }

            return allRewards;
        }
        
        /// <summary>
        /// Wraps one or more single rewards as one slot; the IEnumerable overload below copies an
        /// existing group into a new list.
        /// </summary>
        private static void AddAsList(IList<List<Reward>> list, params Reward[] rewards)
        {
            list.Add(rewards.ToList());
        }

        private static void AddAsList(IList<List<Reward>> list, IEnumerable<Reward> rewards)
        {
            list.Add(rewards.ToList());
        }

        public static List<Reward> CreateDailyReward()
        {
            List<Reward> rewards = new List<Reward>();

            rewards.Add(new KeyReward());

            return rewards;
        }

        public static List<Reward> CreateRewardForTutorialComplete()
        {
            List<Reward> rewards = new List<Reward>();

            rewards.Add(new ExpReward(100, Analytics.CurrencyItemType.Tutorial, Analytics.RaceType.Practice));
            rewards.Add(new CurrencyReward(CurrencyType.CoinZ, 400, Analytics.CurrencyItemType.Tutorial));

            return rewards;
        }

        /// <summary>
        /// First place adds one key ahead of exp and coins, giving three rewards instead of two.
        /// </summary>
        public static List<Reward> CreateRewardForRaceComplete(int playerLevel, int place, Analytics.RaceType type)
        {
            int exp = GameValues.ExpRewardPerPlace(playerLevel, place);
            int coins = GameValues.MoneyForPlace(playerLevel, place);

            List<Reward> rewards = new List<Reward>();

            if (place == 1)
                rewards.Add(new KeyReward());

            rewards.Add(new ExpReward(Mathf.CeilToInt(exp), Analytics.CurrencyItemType.Race, type));
            rewards.Add(new CurrencyReward(CurrencyType.CoinZ, Mathf.CeilToInt(coins), Analytics.CurrencyItemType.Race));

            return rewards;
        }

        public static List<Reward> CreateRewardForArena(int playerLevel, int place, Analytics.RaceType type)
        {
            var rewards = new List<Reward>();

            var exp = GameValues.ExpRewardPerPlace(playerLevel, place);
            rewards.Add(new ExpReward(Mathf.CeilToInt(exp), Analytics.CurrencyItemType.Arena, type));
            rewards.Add(new CurrencyReward(CurrencyType.CoinZ, Mathf.CeilToInt(GameValues.CoinsRewardInArena(place)), Analytics.CurrencyItemType.Arena));

            // Places beyond 2 stop with exp and coins only. A place of 0 or less passes this check
            // but matches neither branch below, so it also gets just those two.
            if (place > 2)
                return rewards;

            // The booster type comes from boosters available at the profile's current level, not
            // from the playerLevel argument.
            var playerLevel2 = Level.Level;
            var boosterType = Profile.Boostery.GetAvailableBoosters(playerLevel2).RandomElement();
            
            // First place gets 3 keys and 4 boosters of the chosen type; second place gets 1 key
            // and 1 booster.
            if (place == 1)
            {
                rewards.Add(new KeyReward(3));
                rewards.Add(new BoosterReward(boosterType, 4));
            }
            else if (place == 2)
            {
                rewards.Add(new KeyReward());
                rewards.Add(new BoosterReward(boosterType, 1));
            }

            return rewards;
        }

        public static Reward[] CreateRewardsForGettingTo(int level)
        {
            var rewards = new List<Reward>();
            rewards.Add(new CurrencyReward(CurrencyType.Teeth, GameValues.PremPLev(), Analytics.CurrencyItemType.LevelUp));

            // Boostery's level-up rewards are appended when it returns a list; a null result
            // leaves only the teeth.
            var levelUpRewards = Profile.Boostery.GetRewardForLevelUp(level);
            if (levelUpRewards != null)
                rewards.AddRange(levelUpRewards);

            return rewards.ToArray();
        }

        public static Reward CreateRewardForFacebookConnect()
        {
            return new CurrencyReward(CurrencyType.Teeth, 32, Analytics.CurrencyItemType.FbConnect);
        }
    }
}
