/*
 * Stores saves in PlayerPrefs as Base64 text of BinaryFormatter output, under the type's key, plus
 * a separate "timestamp:<key>" entry. Save only queues items, and Update writes the whole queue on
 * the next frame. Load reverses this and rethrows read errors to the caller. On Awake, any stored
 * version that differs from SavesVersion wipes all PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using DeadlyRun.Core.Players;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Core.Players.Saves
{
    public class LocalSaver : MonoBehaviour, ISaver
    {
        /// <summary>
        /// Raising this number discards every local save on the next start.
        /// </summary>
        public const int SavesVersion = 31;
        public const string VersionKey = "version";
        public const string TimeStampKey = "timestamp";

        /// <summary>
        /// Saves queued during a frame are written together in Update, in the order they were
        /// queued.
        /// </summary>
        private readonly List<SaveStruct> toSave = new List<SaveStruct>();
        private readonly BinaryFormatter formatter = new BinaryFormatter();

        private void Awake ()
        {
            if (!PlayerPrefs.HasKey(VersionKey) || PlayerPrefs.GetInt(VersionKey) != SavesVersion)
            {
                Debug.Log("Old format for saved data, reseting");
                // DeleteAll clears every PlayerPrefs key, not just save entries, before the
                // version number is written back.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt(VersionKey, SavesVersion);
            }
        }

        public void Save (ISaveable arg, long timestamp)
        {
            toSave.Add(new SaveStruct(timestamp, arg));
        }

        [UsedImplicitly]
        public void Update ()
        {
            for (var toSaveIndex = 0; toSaveIndex < toSave.Count; toSaveIndex++)
            {
                // A failing item is logged and skipped, so the rest of the queue is still written.
                try
                {
                    InternalSave(toSave[toSaveIndex]);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            // The queue is cleared after the loop, so items that failed are dropped rather than
            // retried.
            toSave.Clear();
        }

        private void InternalSave (SaveStruct saveStruct)
        {
            var ms = new System.IO.MemoryStream();
            formatter.Serialize(ms, saveStruct.Obj);
            ms.Position = 0;
            var buffer = ms.GetBuffer();
            var result = Convert.ToBase64String(buffer);
            PlayerPrefs.SetString(saveStruct.Obj.Type.ToKey(), result);
            // For a type whose key is "exp", the data goes under "exp" and the time under
            // "timestamp:exp".
            PlayerPrefs.SetString(TimeStampKey + ":" + saveStruct.Obj.Type.ToKey(), saveStruct.Timestamp.ToString());
            PlayerPrefs.Save();
        }

        public T Load<T>(SaveType type, out long timestamp) where T : class, ISaveable
        {
            var key = type.ToKey();
            // A missing key returns null with timestamp 0, which SaveController turns into a
            // default save.
            if (!PlayerPrefs.HasKey(key))
            {
                timestamp = 0;
                return null;
            }

            var value = PlayerPrefs.GetString(key);

            try
            {
                var ms = new System.IO.MemoryStream(Convert.FromBase64String(value));
                var result = (T) formatter.Deserialize(ms);
                // A save written before each kind kept its own time falls back to the shared one.
                timestamp = Convert.ToInt64(PlayerPrefs.GetString(TimeStampKey + ":" + key, PlayerPrefs.GetString(TimeStampKey)));

                return result;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                // The exception is rethrown after logging, so SaveController.LoadLocal replaces
                // the unreadable save with defaults.
                throw;
            }
        }
        private struct SaveStruct
        {
            public long Timestamp;
            public ISaveable Obj;
            public SaveStruct (long timestamp, ISaveable obj)
            {
                Timestamp = timestamp;
                Obj = obj;
            }
        }
    }
}
