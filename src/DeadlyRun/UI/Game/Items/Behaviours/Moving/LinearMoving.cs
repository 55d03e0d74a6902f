/*
 * Moves an object back and forth forever between two local positions at constant speed. Set From,
 * To and MoveDuration before calling StartMoving, which first snaps the object to From.
 */
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Game.Items.Behaviours.Moving
{
	public class LinearMoving : MonoBehaviour
	{
		public Vector3 From { get; set; }
		public Vector3 To { get; set; }
		public float MoveDuration { get; set; }
		
		private void Start()
		{
			
		}

		public void StartMoving()
		{
			
			transform.localPosition = From;
			transform.DOLocalMove(To, MoveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		}
	}
}
