/*
 * Race progress bar with one icon per player. Each icon is spawned under this object at the start
 * marker and given the start and finish transforms and the x range passed to Init, so Init must
 * run before AddIcon. The icons list tracks the spawned objects for Clear.
 */
using DeadlyRun.Game.Players;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI
{
	public class HUDTimeLine : MonoBehaviour
	{
		public Image timeLineBack;
		public GameObject iconPrefab;
		public Transform start;
		public Transform finish;

		private float startX;
		private float finishX;

		public void Init(float startX, float finishX)
		{
			this.startX = startX;
			this.finishX = finishX;
		}

		public void AddIcon(PlayerController player, bool isLocalPlayer)
		{
			var icon = Instantiate(iconPrefab);
			icons.Add (icon);
			icon.transform.SetParent(transform);
			icon.transform.localPosition = start.localPosition;
			var scale = 1f;
			// SetParent keeps world scale by default, so the local scale is set back to 1 after
			// reparenting.
			icon.transform.localScale = new Vector3(scale, scale);

			var playerIcon = icon.GetComponent<PlayerIcon>();
			playerIcon.Player = player;
			playerIcon.IsHighlighted = isLocalPlayer;
			playerIcon.StartTransform = start;
			playerIcon.FinishTransform = finish;
			playerIcon.StartX = startX;
			playerIcon.FinishX = finishX;
		}

		public void Clear()
		{
			foreach (var icon in icons)
			{
				Destroy (icon.gameObject);
			}
		}

		private System.Collections.Generic.List<GameObject> icons = new System.Collections.Generic.List<GameObject>();
	}
}
