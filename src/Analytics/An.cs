/*
 * A static facade that turns gameplay, economy and UI events into GameAnalytics resource,
 * progression, design and business events, and into Unity Analytics custom events built by
 * CustomEventWrapper. Private counters collect per-race statistics: GetBrains, UseBoost, Fall,
 * Respawn and UseWeapon increment them, and FinishRace reports them as design events keyed by map
 * level. ResetRaceStats zeroes the counters when a race starts, finishes or fails. Every
 * CustomEventWrapper call passes includeLevel true, so each custom event also carries the player
 * level read from Profile.
 */
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Store;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Game.Items.PlayerItems;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using IAnalyticsResult = UnityEngine.Analytics.AnalyticsResult;


namespace Analytics
{
    public static class An
    {
        /// <summary>
        /// Number of UseWeapon calls in the current race, reported as race:wpns by FinishRace.
        /// </summary>
        private static int totalWeaponsUsed;
        /// <summary>
        /// Number of GetBrains calls in the current race, reported as race:brains.
        /// </summary>
        private static int brainsTakenPerRace;
        /// <summary>
        /// Brains picked since the last boost. GetBrains caps this at 3, and UseBoost moves it into
        /// totalBrainsUsedForBoost and sets it back to zero.
        /// </summary>
        private static int brainsTakenBeforeBoost;
        /// <summary>
        /// Sum of the brain counts credited to each boost. FinishRace divides it by
        /// boostsUsedPerRace to get race:avgBrains.
        /// </summary>
        private static int totalBrainsUsedForBoost;
        /// <summary>
        /// Boosts used in the current race; also the divisor for both averages in FinishRace.
        /// </summary>
        private static int boostsUsedPerRace;
        /// <summary>
        /// Sum of the int values of the BoostMultiplier passed to each UseBoost call.
        /// </summary>
        private static int totalBoostPower;
        /// <summary>
        /// Falls in the current race, incremented by Fall.
        /// </summary>
        private static int totalFallCount;
        /// <summary>
        /// Respawns in the current race, incremented by Respawn.
        /// </summary>
        private static int totalRespawnCount;

        //# AN #
        public static void ChangeName(bool changed, NameSource nameSource)
        {

        }
        public static void CreateZombieCharacter(int headIndex, int skinIndex, int clothesTop, int clothesPants, int randSteps)
        {

        }
        public static void ConnectToFacebook(int level, FbConnectSource source)
        {

        }
        public static void ShowFacebookExpl(FbExplanationAction action)
        {

        }

        /// <summary>
        /// Records XP as a GameAnalytics source of the "Exp" resource, using the source enum name
        /// as the item type and an empty item id, and mirrors it as a custom event.
        /// </summary>
        public static void GetXp(int amount, CurrencyItemType source, RaceType type)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Exp", amount, source.ToString(), "");
            CustomEventWrapper("da_get_xp", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void GetCoinZ(int amount, CurrencyItemType source, string itemId)
        {
            // Only the first 10 characters of the item id are sent: a 14-character id keeps 10,
            // and a 6-character id is kept whole. A null itemId throws when its Length is read.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "CoinZ", amount, source.ToString(), itemId.Substring(0, Mathf.Min(10, itemId.Length)));
            CustomEventWrapper("da_get_coinz", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void SpendCoinZ(int amount, CurrencyItemType source, string itemId = "")
        {
            // With the default empty itemId, Min gives 0 and the sink event carries an empty id.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "CoinZ", amount, source.ToString(), itemId.Substring(0, Mathf.Min(10, itemId.Length)));
            CustomEventWrapper("da_spend_coinz", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void GetGoldenTeeth(int amount, CurrencyItemType source, string itemId)
        {
            // Golden teeth are tracked as the "Teeth" resource, with the item id truncated to 10
            // characters as in the CoinZ methods.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Teeth", amount, source.ToString(), itemId.Substring(0, Mathf.Min(10, itemId.Length)));
            CustomEventWrapper("da_get_gold", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void SpendGoldenTeeth(int amount, CurrencyItemType source, string itemId)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Teeth", amount, source.ToString(), itemId.Substring(0, Mathf.Min(10, itemId.Length)));
            CustomEventWrapper("da_spend_gold", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void GetEnergy(int amount, EnergySource source)
        {
            // Energy events send an empty item id, because EnergySource only supplies the item
            // type.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Energy", amount, source.ToString(), "");
            CustomEventWrapper("da_get_energy", true, "amount", amount.ToString(), "source", source.ToString());
        }
        public static void SpendEnergy(int amount, EnergySource source)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Energy", amount, source.ToString(), "");
            CustomEventWrapper("da_spend_energy", true, "amount", amount.ToString(), "source", source.ToString());
        }

        public static void StartSession()
        {

        }
        public static void EndSession(int energyLeft)
        {

        }

        public static void LevelUpProfile(int goldenTeethBefore, int coinZBefore, int level)
        {
            // The progression event is named "Lvl" plus the level, so level 7 gives "Lvl7". The
            // balances from before the level-up go only to the custom event.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, string.Format("Lvl{0}", level));
            CustomEventWrapper("da_player_level_up", true, "goldenTeethBefore", goldenTeethBefore.ToString(),
                "coinZBefore", coinZBefore.ToString());
        }

        public static void PlayRace(RaceType raceType, string mapLevel)
        {
            // Resetting at race start discards counts left over from a race that never reached
            // FinishRace or FailRace.
            ResetRaceStats();
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, raceType.ToString(), mapLevel);
            CustomEventWrapper("da_play_race", true, "raceType", raceType.ToString(), "mapLevel", "Map" + mapLevel);
        }
        public static void BotsFinishRace(string mapLevel, int startPlace, int finishPlace, float time)
        {
            // The time is sent in hundredths of a second, rounded to the nearest int: 12.34 s
            // gives 1234.
            GameAnalytics.NewDesignEvent(string.Format("bot:time:{0}", mapLevel), Mathf.RoundToInt(time * 100));
            // The design event id nests the start place under the map, and the value is the finish
            // place.
            GameAnalytics.NewDesignEvent(string.Format("bot:fplace:{0}:{1}", mapLevel, startPlace), finishPlace);
        }
        public static void FinishRace(RaceType raceType, string mapLevel, int startPlace, int finishPlace, float time)
        {
            // LEVEL: progression
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, raceType.ToString(), mapLevel, Mathf.RoundToInt(time * 100));

            // The counters must be read here, before ResetRaceStats runs below. Resetting earlier
            // would send zeros.
            GameAnalytics.NewDesignEvent(string.Format("race:wpns:{0}", mapLevel), totalWeaponsUsed);
            GameAnalytics.NewDesignEvent(string.Format("race:boosts:{0}", mapLevel), boostsUsedPerRace);
            GameAnalytics.NewDesignEvent(string.Format("race:brains:{0}", mapLevel), brainsTakenPerRace);
            // The average is the summed int values of each BoostMultiplier divided by the number
            // of boosts. Two boosts worth 2 and 3 give 2.5; a race with no boost sends 0.
            GameAnalytics.NewDesignEvent(string.Format("race:avgBoost:{0}", mapLevel), boostsUsedPerRace == 0 ? 0f : (float)totalBoostPower / boostsUsedPerRace);
            // Each boost is credited at most 3 brains, so this average lies between 0 and 3.
            // Boosts credited 3 and 1 brains give 2.
            GameAnalytics.NewDesignEvent(string.Format("race:avgBrains:{0}", mapLevel), boostsUsedPerRace == 0 ? 0f : (float)totalBrainsUsedForBoost / boostsUsedPerRace);


            // Same key layout as the bot event, race:fplace:map:start, so player and bot
            // placements can be compared.
            GameAnalytics.NewDesignEvent(string.Format("race:fplace:{0}:{1}", mapLevel, startPlace), finishPlace);

            GameAnalytics.NewDesignEvent(string.Format("race:falls:{0}", mapLevel), totalFallCount);
            GameAnalytics.NewDesignEvent(string.Format("race:resps:{0}", mapLevel), totalRespawnCount);

            // The custom event below uses only the arguments, so resetting before it loses
            // nothing.
            ResetRaceStats();

            // The finish place is packed as "start-finish", so starting 4th and finishing 1st
            // gives "4-1". The time string is formatted with the current culture.
            CustomEventWrapper("da_race_success", true, 
                "raceType", raceType.ToString(), 
                "startAndFinishPlace", string.Format("{0}-{1}", startPlace, finishPlace), 
                "time", time.ToString(), 
                "mapLevel", "Map" + mapLevel);
        }
        public static void FailRace(RaceType raceType, string mapLevel, FailRaceReason reason = FailRaceReason.UserExit)
        {
            // Race counters are cleared without being reported, so a failed race sends no design
            // events.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, raceType.ToString(), mapLevel);
            ResetRaceStats();
            CustomEventWrapper("da_race_fail", true, 
                "raceType", raceType.ToString(), 
                "reason", reason.ToString(), 
                "mapLevel", "Map" + mapLevel);
        }

        /// <summary>
        /// Called from PlayRace, FinishRace and FailRace, so every counter covers one race at most.
        /// </summary>
        private static void ResetRaceStats()
        {
            totalWeaponsUsed = 0;
            boostsUsedPerRace = 0;
            brainsTakenBeforeBoost = 0;
            brainsTakenPerRace = 0;
            totalBoostPower = 0;
            totalBrainsUsedForBoost = 0;
            totalFallCount = 0;
            totalRespawnCount = 0;
        }

        public static void RerollAction(int currentCoinz, int countPerScreen, bool afterSlotsUnlock, bool success)
        {
            CustomEventWrapper("da_reroll_action", true,
                "currentCoinz", currentCoinz.ToString(),
                "countPerScreen", countPerScreen.ToString(),
                "afterSlotsUnlock", afterSlotsUnlock.ToString(),
                "success", success.ToString());
        }
        /// <summary>
        /// Builds the alternating key/value list that CustomEventWrapper expects. Two weapons give
        /// currentCoinz, weapon0Id and weapon1Id with their values, six strings in all. With no
        /// weapons, only currentCoinz is sent.
        /// </summary>
        public static void RerollSkip(int currentCoinz, params PlayerItemType[] weapons)
        {
            List<string> param = new List<string>();
            param.Add("currentCoinz");
            param.Add(currentCoinz.ToString());
            for (int i = 0; i < weapons.Length; i++)
            {
                param.Add(string.Format("weapon{0}Id", i));
                param.Add(weapons[i].ToString());
            }
            CustomEventWrapper("da_reroll_skip", true, param.ToArray());
        }

        public static void UnlockAdditionalSlot(int lockedSlotId, UnlockSource source, UnlockResult result)
        {
            CustomEventWrapper("da_unlock_weaponry_slot", true,
                "lockedSlotId", "Slot" + lockedSlotId.ToString(),
                "source", source.ToString(),
                "result", result.ToString());
        }

        public static void ClothesUnlock(ClothesUnlockSource source, int itemIndex, ClothesPremiumType clothesPremiumType)
        {
            CustomEventWrapper("da_clothes_unlock", true, 
                "source", source.ToString(), 
                "itemIndex", itemIndex.ToString(),
                "clothesPremiumType", clothesPremiumType.ToString());
        }
        public static void OpenClothesWindow(CustomizeWindowAction action)
        {
            CustomEventWrapper("da_customize_open", true, "action", action.ToString());
        }
        public static void ClothesBuy(int index, ClothesPremiumType clothesPremiumType)
        {
            CustomEventWrapper("da_clothes_buy", true, 
                "index", index.ToString(), 
                "clothesPremiumType", clothesPremiumType.ToString());
        }
        public static void ClothesFitManual(int index, ClothesPremiumType clothesPremiumType, ClothType clothType)
        {
            CustomEventWrapper("da_clothes_fit_manual", true, 
                "index", index.ToString(), 
                "clothesPremiumType", clothesPremiumType.ToString(), 
                "clothType", clothType.ToString());
        }
        public static void ClothesUnfitManual(int index, ClothesPremiumType clothesPremiumType, ClothType clothType)
        {
            CustomEventWrapper("da_clothes_unfit_manual", true, 
                "index", index.ToString(), 
                "clothesPremiumType", clothesPremiumType.ToString(), 
                "clothType", clothType.ToString());
        }

        /// <summary>
        /// Each call counts as one brain. The pre-boost counter stops at 3, so picking 5 brains
        /// before a boost credits only 3 to it.
        /// </summary>
        public static void GetBrains(int numberOfTotalPickedBrains, int numberOfPickedBrainsAfterBoost)
        {
            brainsTakenPerRace++;
            if (brainsTakenBeforeBoost < 3)
            {
                brainsTakenBeforeBoost++;
            }
        }

        /// <summary>
        /// Moves the pre-boost brain count into the running total and adds the multiplier's int
        /// value to the boost power. Together these drive race:avgBrains and race:avgBoost.
        /// </summary>
        public static void UseBoost(BoostMultiplier usage, int countPerRace)
        {
            totalBrainsUsedForBoost += brainsTakenBeforeBoost;
            totalBoostPower += (int)usage;
            brainsTakenBeforeBoost = 0;
            boostsUsedPerRace++;


            CustomEventWrapper("da_race_use_boost", true, 
                "usage", usage.ToString(), 
                "countPerRace", countPerRace.ToString());
        }

        public static void Fall()
        {
            totalFallCount++;
        }
        public static void Respawn()
        {
            totalRespawnCount++;
        }

        public static void UseWeapon(float timeAfterAvailable, int slotQueue, PlayerItemType weaponType)
        {
            // The delay and the slot position are reported per weapon type as design events,
            // independent of the map.
            GameAnalytics.NewDesignEvent(string.Format("wpn:time:{0}", weaponType), timeAfterAvailable);
            GameAnalytics.NewDesignEvent(string.Format("wpn:slot:{0}", weaponType), slotQueue);
            totalWeaponsUsed++;

            CustomEventWrapper("da_race_use_weapon", true, 
                "timeAfterAvailable", timeAfterAvailable.ToString(), 
                "weaponType", weaponType.ToString(), 
                "slotQueue", slotQueue.ToString());
        }
        public static void CustomizeCall(UiFlowSource source)
        {
            CustomEventWrapper("da_ux_customize", true, "source", source.ToString());
        }

        public static void CallInAppStoreWindow()
        {
            
        }
        public static void PurchaseInApp()
        {

        }

        //# helpers #
        private static void CustomEventWrapper(string eventName, bool includeLevel, params string[] p)
        {
            // Parameters are key/value pairs, so an odd count cannot be paired. The event is
            // dropped with an error log and nothing is sent.
            if (p.Length % 2 != 0)
            {
                Debug.LogError("Parameters count in custom event should be even.");
                return;
            }

            var parameters = new Dictionary<string, object>();
            if (includeLevel)
            {
                // The level comes from the player profile at send time, not from the caller.
                int level = Profile.Level.Level;
                parameters.Add("level", "Lvl" + level);
            }

            for (int i = 0; i < p.Length; i += 2)
            {
                // Dictionary.Add throws on a duplicate key, including a caller key named "level"
                // when includeLevel is true.
                parameters.Add(p[i], p[i + 1]);
            }

            var res = UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

            // TooManyRequests is excluded on purpose and passes silently; every other non-Ok
            // result logs a warning.
            if (res != AnalyticsResult.Ok && res != AnalyticsResult.TooManyRequests)
            {
                Debug.LogWarning(string.Format("Analytics result for {0}: {1}", eventName, res));
            }
        }

        public static void SetAbCustomDimension(int abCustomDimension)
        {
            // The A/B group is stored as the decimal string of the int in custom dimension 01.
            GameAnalytics.SetCustomDimension01(abCustomDimension.ToString());
        }

        public static void PurchaseInApp(Product purchasedProduct, ShopItem item)
        {
            // The localized decimal price is converted to minor units by multiplying by 100 and
            // truncating, so 0.99 gives 99. The shop item's type and size become the item type and
            // id, the cart type is empty and the signature is null.
            GameAnalytics.NewBusinessEventGooglePlay(purchasedProduct.metadata.isoCurrencyCode,
                (int)(purchasedProduct.metadata.localizedPrice * 100),
                item.Type.ToString(),
                item.Size.ToString(),
                "",
                purchasedProduct.receipt,
                null);
        }

        public static void TutorialFlow(TutorialPart part)
        {
            // Each tutorial part is reported as a Start progression under "Tutorial", named after
            // the part.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Tutorial", part.ToString());
        }

        public static void SetLaunchTypeCustomDimension(string type)
        {
            // The launch type string goes unchanged into custom dimension 02.
            GameAnalytics.SetCustomDimension02(type);
        }
    }
}
