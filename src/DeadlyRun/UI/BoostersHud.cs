/*
 * Turns on a no-boosters hint at start unless some chest booster has a count above zero or the
 * game mode has infinite boosters.
 */
using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.UI.Game;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI
{
	public class BoostersHud : Hud
	{
		[SerializeField, EditorAssigned] private Text noBoostersTip;

		[UsedImplicitly]
		public void Start()
		{
			if (Profile.Inventory.Chest.Boosters.Any(tuple => tuple.Second > 0) || GameSceneController.Instance.GameMode.InfiniteBoosters)
				return;

			noBoostersTip.gameObject.SetActive(true);
		}
	}
}
