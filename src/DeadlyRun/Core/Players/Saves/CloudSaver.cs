/*
 * Sends each save to the server under the type's lowercase key with the player's Guid and the
 * given timestamp. SaveImmediately does nothing, and Load throws, so cloud data is read through
 * ServerInterface.Load elsewhere.
 */
using System;
using DeadlyRun.Network;
using DeadlyRun.Network.Responses;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using UnityEngine;

namespace DeadlyRun.Core.Players.Saves
{
    public class CloudSaver : MonoBehaviour, ISaver
    {
        public async void Save(ISaveable arg, long timestamp)
        {
            ServerInterface.Save(arg.Type.ToKey (), arg, timestamp, Profile.Data.Guid);
        }

        public void SaveImmediately(string key, ISaveable arg)
        {
            
        }

        public T Load<T>(SaveType type, out long timestamp) where T : class, ISaveable
        {
            throw new NotSupportedException();
        }
    }
}
