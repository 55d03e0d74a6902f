/*
 * Reports weapon hits and item uses to every client through Photon RPCs, which pass them on to the
 * scene's GameSceneController. Start must run before any event arrives, because it caches the view
 * ID that CheckAndFire compares against. Only the locally controlled copy of the affected player
 * sends, so each event goes out once.
 */
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Game.Hitlist
{
	public class HitCounter : MonoBehaviour
	{
		private PhotonView photonView;

		PlayerController player;
		int id;

		[UsedImplicitly]
		public void Start()
		{
			photonView = GetComponent<PhotonView>();
			player = GetComponent<PlayerController>();
			id = photonView.viewID;
		}

		public void Subscribe(IDamagingWeapon weapon)
		{
			weapon.HitPlayer += WeaponOnHitPlayer;
		}

		public void OnItemUse(int playerId, PlayerItemType item)
		{
			CheckAndFire(playerId, () => photonView.RPC("ItemUse", PhotonTargets.All, playerId, (int) item));
		}

		private void WeaponOnHitPlayer(int killerId, int victimId, PlayerItemType weapon)
		{
			CheckAndFire(victimId, () => photonView.RPC("PlayerHit", PhotonTargets.All, killerId, victimId, (int) weapon));
		}

		/// <summary>
		/// The action runs only when playerId equals this object's view ID and the player is
		/// controlled locally. For a hit, that means only the victim's own client reports it.
		/// </summary>
		private void CheckAndFire(int playerId, System.Action action)
		{
			if (playerId != id)
			{
				return;
			}

			if (!player.IsControlledLocally)
			{
				return;
			}

			action();
		}

		[PunRPC]
		void PlayerHit(int killerId, int victimId, int weapon)
		{
			SingletonMonoBehaviour<GameSceneController>.Instance.OnPlayerHit(killerId, victimId, (PlayerItemType) weapon);
		}

		[PunRPC]
		void ItemUse(int playerId, int weapon)
		{
			SingletonMonoBehaviour<GameSceneController>.Instance.OnItemUse(playerId, (PlayerItemType) weapon);
		}
	}
}
