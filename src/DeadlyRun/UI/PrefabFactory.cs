/*
 * Maps component types to prefab paths and spawns them over the network through Photon. The static
 * constructor fills the map once. CreateNetworkInstance looks up typeof(T), has PhotonNetwork
 * instantiate that path at the given pose and interest group, and returns the T component on the
 * new object.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players.Networking;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Quests;
using DeadlyRun.UI;
using DeadlyRun.UI.Windows;
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;

namespace DeadlyRun.UI
{
	public static class PrefabFactory
	{
		/// <summary>
		/// The suffix Unity appends to the names of instantiated copies.
		/// </summary>
		public static readonly string CLONE_KEY = "(Clone)";
		static readonly Dictionary<Type, string> _prefabMap;
		static readonly Dictionary<string, string> _nameToPrefabMap;

		static PrefabFactory ()
		{
			_prefabMap = new Dictionary<Type, string> ();
			_nameToPrefabMap = new Dictionary<string, string> ();

			// Each key may be added only once. Dictionary.Add throws on a duplicate, which would
			// fail the static constructor and make every later use of the class throw
			// TypeInitializationException.
			_prefabMap.Add (typeof(NetworkPlayerHandler), "Prefabs/Game/Player/NetworkPlayerController");

			_prefabMap.Add (typeof(GameNetworkController), "Prefabs/Utils/GameNetworkController");

			_prefabMap.Add (typeof(FishWeapon), "Prefabs/Game/Items/SingleUse/Fish");
			_prefabMap.Add (typeof(LegoWeapon), "Prefabs/Game/Items/SingleUse/Lego");
			_prefabMap.Add (typeof(MissileWeapon), "Prefabs/Game/Items/SingleUse/Missile");
			_prefabMap.Add (typeof(TobascoWeapon), "Prefabs/Game/Items/SingleUse/Tobasco");
			_prefabMap.Add (typeof(UfoWeapon), "Prefabs/Game/Items/SingleUse/ufo");
			_prefabMap.Add (typeof (AngelWings), "Prefabs/Game/Items/SingleUse/AngelWings");
			_prefabMap.Add (typeof (VacuumCleanerItem), "Prefabs/Game/Items/SingleUse/VacuumCleaner");
			_prefabMap.Add (typeof(ProximityMine), "Prefabs/Game/Items/SingleUse/ProximityMine");
			_prefabMap.Add (typeof(DiscoBall), "Prefabs/Game/Items/SingleUse/DiscoBall");
			_prefabMap.Add (typeof(ProtectiveHeadphones), "Prefabs/Game/Items/SingleUse/ProtectiveHeadphones");

			_nameToPrefabMap.Add ("Cemetary", "Prefabs/Game/Locations/Cemetary");
		}

		/// <summary>
		/// An unregistered type throws instead of returning null. For example, FishWeapon resolves
		/// to the Fish prefab path, while a type missing from the map fails before any network
		/// call.
		/// </summary>
		public static T CreateNetworkInstance<T> (Vector3 position, Quaternion rotation, int group = 0) where T : UnityEngine.Object
		{
			if (_prefabMap.ContainsKey (typeof(T))) {
				return PhotonNetwork.Instantiate(_prefabMap[typeof(T)], position, rotation, group).GetComponent<T>();
			}
			throw new Exception (string.Format ("Prefab map doesn't contain type {0}", (typeof(T)).ToString ()));
		}
	}
}
