/*
 * Assigns finish places to players who enter the trigger. The owning client sends AddFinisher,
 * buffered and routed via the server, so every client, including later joiners, runs these RPCs in
 * one order and counts the same places.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
	[UsedImplicitly]
	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(PhotonView))]
	public class FinishLevelItem : InteractableWithPlayer
	{
		private readonly List<PlayerController> finishedPlayers = new List<PlayerController>();
		private PhotonView photonView;

		private int place;

		private void Awake()
		{
			photonView = GetComponent<PhotonView>();
		}

		protected override void OnCollideWithPlayer(PlayerController player)
		{
			// The local list stops repeat sends while the player stays in the trigger or enters it
			// again.
			if (finishedPlayers.Contains(player)){return;}
			var photonViewTarget = player.GetComponent<PhotonView>();
			if (!photonViewTarget.isMine)
			{
				return;
			}

			photonView.RPC("AddFinisher", PhotonTargets.AllBufferedViaServer, photonViewTarget.viewID);
			finishedPlayers.Add(player);
		}

		[PunRPC]
		private void AddFinisher(int id)
		{
			var player = GetTargetByViewId(id);
			
			// The pre-increment makes places start at 1: the first AddFinisher gives place 1 and
			// the second gives place 2.
			player.Finish(++ place);
			finishedPlayers.Add(player);
		}
		protected PlayerController GetTargetByViewId(int id)
		{
			var players = FindObjectsOfType<PlayerController>();
			return players.FirstOrDefault(controller => controller.GetComponent<PhotonView>().viewID == id)?.GetComponent<PlayerController>();
		}
		protected override void OnEndCollideWithPlayer(PlayerController player)
		{
		}
	}
}
