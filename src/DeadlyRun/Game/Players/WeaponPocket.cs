/*
 * Holds the player's weapons as an ordered list whose front entry is the next one used.
 * GetAndDiscardWeapon takes from the front, and PushWeapon inserts there and notifies listeners
 * with the first two entries. SwitchWeapons swaps the first two entries. CurrentWeapons pads
 * missing entries with None, so callers get a pair for any count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Items.PlayerItems;
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    public class WeaponPocket
    {
        public event Action<Tuple<PlayerItemType, PlayerItemType>> WeaponChanged = (a) => { };

        private readonly List<PlayerItemType> weapons;
        public bool hasMoreItems => weapons.Any();

        public int CurrentSlot { get; private set; }

        public Tuple<PlayerItemType, PlayerItemType> CurrentWeapons
        {
            get
            {
                switch (weapons.Count)
                {
                    case 0:
                    {
                        return new Tuple<PlayerItemType, PlayerItemType>(PlayerItemType.None, PlayerItemType.None);
                    }
                    case 1:
                    {
                        return new Tuple<PlayerItemType, PlayerItemType>(weapons[0], PlayerItemType.None);
                    }
                    default:
                    {
                        var arr = weapons.ToArray();
                        return new Tuple<PlayerItemType, PlayerItemType>(arr[0], arr[1]);
                    }
                }
            }
        }

        public WeaponPocket(List<PlayerItemType> availableItems)
        {
            if (availableItems == null)
            {
                availableItems = new List<PlayerItemType>();
                Debug.LogError("Available item list is null");
            }
            // Copies the list so later changes to the caller's list do not reach the pocket; a
            // null list becomes empty after an error is logged.
            weapons = new List<PlayerItemType>(availableItems);
        }

        public PlayerItemType GetAndDiscardWeapon(bool isControlledByLocalPlayer)
        {

            var weaponType = PlayerItemType.None;
            if (weapons.Count > 0)
            {
                weaponType = weapons[0];
                weapons.RemoveAt(0);
            }
            // CurrentSlot advances on every call, even when the pocket was empty and None is
            // returned.
            UpdateCurrentWeapon();
            return weaponType;
        }

        public void UpdateCurrentWeapon()
        {
            CurrentSlot++;
        }

        public void PushWeapon(PlayerItemType weapon)
        {
            weapons.Insert(0, weapon);
            WeaponChanged(CurrentWeapons);
        }

        public bool SwitchWeapons()
        {
            if (weapons.Count < 2)
            {
                return false;
            }
            
            // For [A, B, C], removing A and reinserting it at index 1 gives [B, A, C].
            var first = weapons[0];
            weapons.RemoveAt(0);
            weapons.Insert(1, first);
            
            return true;
        }
    }
}
