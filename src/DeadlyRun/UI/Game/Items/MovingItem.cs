/*
 * Moves an object back and forth along an offset with restarts synced through Photon, and can roll
 * it like a wheel of the given radius. Awake records the start point and starts moving locally.
 * Activate restarts the motion on every client by RPC and snapshots the settings. The owner's
 * Update compares against that snapshot and restarts the motion when a value changes in the
 * inspector.
 */
using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Game.Items
{
	[RequireComponent(typeof(PhotonView))]
	internal class MovingItem : Photon.MonoBehaviour
	{
		public bool ShouldRotate;
		public AnimationCurve MoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public Vector2 MovingOffset;
		public float MovingDuration;
		public LoopType LoopType;
		public float Radius;
		
		private bool prevShouldRotate;
		private Vector2 prevMovingOffset;
		private float prevMovingDuration;
		private AnimationCurve prevMoveCurve;
		private LoopType prevLoopType;
		private float prevRadius;
		private bool isActivated;
		private Vector2 startPosition;
		private float circumference;


		private void Awake()
		{
			startPosition = transform.position;
			StartMoving();
		}

		public void Activate()
		{
			photonView.RPC("StartMoving", PhotonTargets.All);
			isActivated = true;
			prevMovingDuration = MovingDuration;
			prevMovingOffset = MovingOffset;
			prevLoopType = LoopType;
			prevMoveCurve = MoveCurve;
			prevShouldRotate = ShouldRotate;
			prevRadius = Radius;
		}
		[PunRPC]
		private void StartMoving()
		{
			circumference = Radius * Mathf.PI * 2;
			// Killing the running tweens and resetting position and rotation makes each restart
			// begin from the same state instead of stacking motions.
			transform.DOKill();
			transform.position = startPosition;
			transform.rotation = Quaternion.identity;
			if (ShouldRotate)
			{
				// The rolling angle is distance divided by circumference, times 360, negated. An
				// offset of length π with Radius 0.5 gives a circumference of π and -360°, which
				// is one full turn per leg.
				transform.DOBlendableRotateBy(new Vector3(0, 0, -MovingOffset.magnitude / circumference * 360), MovingDuration, RotateMode.LocalAxisAdd)
					.SetEase(MoveCurve).SetLoops(-1, LoopType);	
							
			}
			transform.DOMove(startPosition + MovingOffset, MovingDuration).SetEase(MoveCurve).SetLoops(-1, LoopType);
		}

		[UsedImplicitly]
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		private void Update()
		{
			if (!photonView.isMine || !isActivated || (MoveCurve == prevMoveCurve && LoopType == prevLoopType && MovingDuration == prevMovingDuration &&
			                          MovingOffset == prevMovingOffset && ShouldRotate == prevShouldRotate && Radius == prevRadius))
			{
				return;
			}
			
			Activate();
			if (!PhotonNetwork.offlineMode)
			{
				Debug.LogWarning("Changed values would NOT sync between different clients");
			}
		}
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.gray;
			Gizmos.DrawLine(startPosition, startPosition + MovingOffset);
		}
	}
}
