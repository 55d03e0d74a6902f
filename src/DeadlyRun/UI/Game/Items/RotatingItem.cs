/*
 * Rotates an object around Z by Angle degrees per loop, forever, shaped by Curve. Awake stores the
 * start rotation so DoRotate can reset to it. With Angle 90 and Yoyo, the object swings between 0
 * and 90 degrees.
 */
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Game.Items
{
	public class RotatingItem : MonoBehaviour
	{
		public AnimationCurve Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public float Angle;
		public float Duration;
		public LoopType LoopType;

		private Quaternion startRotation;


		private void Awake()
		{
			startRotation = transform.rotation;
		}
		private void Start()
		{
			DoRotate();
		}
		private void DoRotate()
		{
			transform.DOKill();
			transform.rotation = startRotation;
			transform.DOBlendableRotateBy(new Vector3(0, 0, Angle), Duration, RotateMode.LocalAxisAdd)
				.SetEase(Curve).SetLoops(-1, LoopType);			
		}
	}
}
