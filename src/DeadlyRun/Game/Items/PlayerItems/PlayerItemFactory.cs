/*
 * Maps a PlayerItemType to a new item instance. For the local player, ten types spawn as network
 * prefabs through PrefabFactory, while ImmortalModifier is always a plain local GameObject. For
 * anyone else only ImmortalModifier is created and every other type gives null. An unknown local
 * type logs an error and also returns null, so callers must handle null.
 */
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.UI;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    public class PlayerItemFactory
    {
        public static IPlayerItem CreateItem(PlayerItemType itemType, bool isMine)
        {
            IPlayerItem item = null;

            if (isMine)
            {
                switch (itemType)
                {
                    case PlayerItemType.Fish:
                        item = CreateNetworkItem<FishWeapon>();
                        break;
                    case PlayerItemType.Lego:
                        item = CreateNetworkItem<LegoWeapon>();
                        break;
                    case PlayerItemType.Missile:
                        item = CreateNetworkItem<MissileWeapon>();
                        break;
                    case PlayerItemType.Tobasco:
                        item = CreateNetworkItem<TobascoWeapon>();
                        break;
                    case PlayerItemType.Ufo:
                        item = CreateNetworkItem<UfoWeapon>();
                        break;
                    case PlayerItemType.ProtectiveHeadphones:
                        item = CreateNetworkItem<ProtectiveHeadphones>();
                        break;
                    case PlayerItemType.DiscoBall:
                        item = CreateNetworkItem<DiscoBall>();
                        break;
                    case PlayerItemType.AngelWings:
                        item = CreateNetworkItem<AngelWings>();
                        break;
                    case PlayerItemType.VACUUM_CLEANER:
                        item = CreateNetworkItem<VacuumCleanerItem>();
                        break;
                    case PlayerItemType.ProximityMine:
                        item = CreateNetworkItem<ProximityMine>();
                        break;
                    case PlayerItemType.ImmortalModfier:
                        // Built locally with no PhotonView, so PlayerItem.Use runs InternalUse
                        // directly.
                        item = CreateItem<ImmortalModifier>(itemType.ToString());
                        break;
                    default:
                        Debug.LogError("Found no item for type " + itemType);
                        break;
                }   
            }
            else
            {
                // Other types return null here without any log.
                switch (itemType)
                {
                    case PlayerItemType.ImmortalModfier:
                        item = CreateItem<ImmortalModifier>(itemType.ToString());
                        break;
                    default:
                        break;
                }
            }
            return item;
        }

        private static T CreateItem<T>(string name) where T : PlayerItem
        {
            // A new empty GameObject named after the item type, with the component added.
            GameObject obj = new GameObject(name);
            return obj.AddComponent<T>();
        }

        private static T CreateNetworkItem<T>() where T : PlayerItem
        {
            // Spawned at the origin with identity rotation; AngelWings, for one, later parents
            // itself to a bone.
            return PrefabFactory.CreateNetworkInstance<T>(Vector3.zero, Quaternion.identity);
        }
    }
}
