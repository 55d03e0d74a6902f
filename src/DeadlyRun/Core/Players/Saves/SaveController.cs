/*
 * Coordinates local and cloud persistence for every save type through one LocalSaver and one
 * CloudSaver on a child object. Save stamps each write with a millisecond timestamp, writes
 * locally, and also writes to the cloud when asked and the player has a Guid. LoadLocal falls back
 * to a type's default save, written locally with timestamp -1, when nothing is stored or reading
 * fails. TryLoadFromCloud compares the local and server timestamps and returns the newer copy,
 * writing it to whichever side is older.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Network;
using DeadlyRun.Network.Responses;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using UnityEngine;
using Utils;

namespace DeadlyRun.Core.Players.Saves
{
    public class SaveController : GameGlobalMonoBehaviour<SaveController>
    {
        private ISaver cloudSaver;
        private ISaver localSaver;

        /// <summary>
        /// Both savers live on one new "Saver" object parented under this one, so they share its
        /// lifetime.
        /// </summary>
        protected override void Init ()
        {
            var saver = new GameObject("Saver");
            localSaver = saver.AddComponent<LocalSaver>();
            cloudSaver = saver.AddComponent<CloudSaver>();
            saver.gameObject.transform.SetParent(gameObject.transform);
        }
        
        public static long Save (ISaveable saveable, bool trySaveToCloud = true)
        {
                var ts = new DateTime().currentTimeMillis();
                Instance.localSaver.Save(saveable, ts);
                // Cloud writes are skipped until Profile.Data is loaded and has a Guid. The cloud
                // gets the ForCloud() form of the save, while the local saver gets the object
                // itself.
                if (trySaveToCloud && Profile.Data != null && Profile.Data.HasGuid)
                {
                    Instance.cloudSaver.Save(saveable.ForCloud(), ts);
                }
                // The same timestamp is used on both sides, so a later TryLoadFromCloud sees them
                // as equal.
                return ts;
        }

        public static async Task<T> TryLoadFromCloud<T>(SaveType type) where T : class, ISaveable<T>, new()
        {
            var key = type.ToKey();
            // Reading local first also writes a default save when none exists. Profile.Data must
            // already be set, since HasGuid is read below without a null check.
            var local = LoadLocal<T>(type);

            if (!Profile.Data.HasGuid)
            {
                return local.Key;
            }
            
            var response = await ServerInterface.Load(key, Profile.Data.Guid);

            var progressResponse = response as ProgressResponse;
            if (progressResponse == null || progressResponse.Status == Status.ERROR)
            {
                Debugger.Log($@"Could not download data for {typeof(T)} from cloud, using local save"
                                  , DebugType.Main);
                return local.Key;
        }

            // A strictly newer local copy wins and is pushed to the cloud as is, not through
            // ForCloud(). For example, local 1500 against cloud 1200 keeps local. Equal times, or
            // a default local save stamped -1, take the cloud copy.
            if (local.Value > progressResponse.TimestampInt64)
            {
                Debugger.Log($@"{local.Value} : {progressResponse.TimestampInt64}", DebugType.Main);
                Instance.cloudSaver.Save(local.Key, local.Value);
                
                return local.Key;
            }

            var save = progressResponse.GetSave<T>();
            // The cloud copy is queued for local saving with the server's timestamp, so the next
            // comparison sees both sides as equal.
            Instance.localSaver.Save(save, progressResponse.TimestampInt64);

            return save;
        }
        
        public static KeyValuePair<T, long> LoadLocal<T>(SaveType type) where T : class, ISaveable<T>, new()
        {
            try
            {
                long timestamp;
                var res = Instance.localSaver.Load<T>(type, out timestamp);
                if (res is null)
                {
                    Debug.Log($"No value stored of type {typeof(T)}, returning defaults");
                    return SaveAndReturn<T>(type);
                }

                return new KeyValuePair<T, long> (res, timestamp);
            }
            catch (Exception e)
            {
                Debug.Log($"Loading error - default value of {typeof(T)} returned");
                return SaveAndReturn<T>(type);
            }
        }

        private static KeyValuePair<T,long> SaveAndReturn<T> (SaveType type) where T : class, ISaveable<T>, new()
        {
            var result = (T) type.DefaultSave();
            // The default is saved locally only, and the returned -1 timestamp marks it as older
            // than any cloud copy.
            Save(result, false);
            
            return new KeyValuePair<T, long>(result, -1);
        }
    }

    public static class SaveTypeExtensions
    {
        public static string ToKey (this SaveType type)
        {
            // For example, SaveType.PlayerData maps to "playerdata".
            return type.ToString().ToLower();
        }

        public static ISaveable DefaultSave (this SaveType type)
        {
            // Each call builds a fresh default object, and an unlisted type throws.
            switch (type)
            {
                case SaveType.Costume:
                    return new Game.Players.Clothes.CostumeSave();
                case SaveType.Energy:
                    return new Game.Players.Energy.EnergySave();
                case SaveType.Exp:
                    return new ExpSave();
                case SaveType.PlayerData:
                    return new Data.PlayerDataSave();
                case SaveType.Tutorial:
                    return new Tutorial.TutorialSave();
                case SaveType.Wallet:
                    return new Game.Players.Wallet.WalletSave();
                case SaveType.Inventory:
                    return new InventorySave();
                case SaveType.Config:
                    return new Configs.ConfigSave();
                case SaveType.Quests:
                    return new global::PlayerQuestsSave();
                    
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
