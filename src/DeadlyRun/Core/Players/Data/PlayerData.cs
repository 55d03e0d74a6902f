/*
 * Keeps the player's name, Guid, Facebook token, random seed, language, A/B dimension and
 * new-clothes flag in memory and persists them as one PlayerDataSave through SaveController. Load
 * reads the local record, tries to refresh a stored Facebook token, and rewrites the record when
 * the token string changed. Most setters and update methods rewrite the whole record through Save,
 * which passes false, so this data only goes to the local saver. The rewards stack is the
 * exception: it is held in memory only and is never saved.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using Facebook.Unity;
using UnityEngine;

namespace DeadlyRun.Core.Players.Data
{
    public class PlayerData
    {
        public string Name { get; private set; }
        public string Guid { get; private set; }
        public bool HasGuid => Guid != null;
        public AccessToken FacebookToken { get; private set; }
        public int RandomSeed { get; private set; }
        public int ABCustomDimension { get; private set; }
        private SystemLanguage language;

        public SystemLanguage Language
        {
            get { return language; }
            set
            {
                // The localization is prepared for the new language before the record is written,
                // so text switches even if saving is deferred.
                language = value;
                L10n.Instance.Prepare(language);
                Save();
            }
        }

        private bool hasNewClothes;

        public bool HasNewClothes
        {
            get { return hasNewClothes; }
            set
            {
                hasNewClothes = value;
                Save();
            }
        }

        public List<Reward> RewardsStack { get; private set; }

        /// <summary>
        /// LoadLocal yields a default record, already written locally, when nothing is stored or
        /// the stored data cannot be read.
        /// </summary>
        public static async Task<PlayerData> Load()
        {
            var dataSave = SaveController.LoadLocal<PlayerDataSave>(SaveType.PlayerData).Key;

            var token = dataSave.Token;

            AccessToken newToken = dataSave.Token;

            if (token != null)
            {
                try
                {
                    // If the refresh throws, newToken still holds the stored token, so the player
                    // keeps the old token and only the error is logged.
                    newToken = await new TokenUpdater(token).Refresh();
                    // The record is rewritten only when the refreshed token string differs from
                    // the stored one.
                    if (!token.TokenString.Equals(newToken.TokenString))
                    {
                        SaveController.Save(new PlayerDataSave(dataSave.Name, dataSave.HasNewClothes, dataSave.Guid,
                            dataSave.RandomSeed, newToken, dataSave.Language, dataSave.ABCustomDimension), false);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("Error after refreshing token:");
                    Debug.LogError(ex.Message + "\n" + ex.StackTrace);
                }
            }
            // The initializer sets the backing fields hasNewClothes and language directly, so
            // loading neither prepares localization nor triggers a save.
            return new PlayerData
            {
                Name = dataSave.Name,
                RandomSeed = dataSave.RandomSeed,
                Guid = dataSave.Guid,
                FacebookToken = newToken,
                hasNewClothes = dataSave.HasNewClothes,
                language = dataSave.Language,
                ABCustomDimension = dataSave.ABCustomDimension
            };
        }

        /// <summary>
        /// The empty default delegate lets NameUpdated be raised with no subscribers.
        /// </summary>
        public event Action<string> NameUpdated = delegate { };

        public void UpdateName (string newName)
        {
            Name = newName;
            NameUpdated(newName);
            Save();
        }

        public void PushRewards (List<Reward> rewards)
        {
            // Only the list reference is kept; nothing here is saved.
            RewardsStack = rewards;
        }

        public void CleanUpRewardsStack ()
        {
            // Clears in place, so the list that was passed to PushRewards is emptied as well.
            RewardsStack.Clear();
        }

        public void RefreshSeed ()
        {
            // Next returns a non-negative int, and the new seed is saved right away.
            RandomSeed = new System.Random().Next();
            Save();
        }

        public void Save ()
        {
            SaveController.Save(new PlayerDataSave(Name, HasNewClothes, Guid, RandomSeed, FacebookToken, language, ABCustomDimension), false);
        }

        public bool IsLoggedInToFacebook ()
        {
            // Expiry is compared against local time, so a token past its ExpirationTime counts as
            // logged out even though it is still stored.
            return FacebookToken != null && FacebookToken.ExpirationTime > DateTime.Now;
        }

        public void SetFacebookToken (AccessToken token)
        {
            FacebookToken = token;
            Save();
        }

        public void UpdateGuid (string guid)
        {
            Guid = guid;
            Save();
        }
        
        public override string ToString()
        {
            return $"Name: {Name}, Guid: {Guid}, ab: {ABCustomDimension}";
        }
    }
}
