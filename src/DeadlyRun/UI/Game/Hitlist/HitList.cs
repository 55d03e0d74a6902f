/*
 * Shows hit events as a stack of animated records in fixed slots, with index 0 at the top.
 * AddEvent only queues an event; a repeating 0.3-second timer runs CheckQueue while no tracked
 * tween is playing, so the animations never overlap. Showing a queued event comes before removing
 * one, and each shown record schedules one removal after StayDuration.
 */
using System.Collections.Generic;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game.Hitlist
{
	public class HitList : MonoBehaviour
	{
		[Range(0.1f, 1f)]
		[SerializeField] [EditorAssigned]
		private float AnimationDuration = 0.5f;

		[Range(0.1f, 10f)]
		[SerializeField] [EditorAssigned]
		private float StayDuration = 2f;
		[SerializeField]
		[EditorAssigned]
		private Transform fadeOutPosition;
		[SerializeField]
		[EditorAssigned]
		private List<Transform> positions;
		[SerializeField]
		[EditorAssigned]
		private HitRecord recordPrefab;
		private readonly Queue<HitEvent> addQueue = new Queue<HitEvent>();
		private Tween activeTween;
		private Tween checkLoop;
		private HitRecord[] records;
		[SerializeField]
		[EditorAssigned]
		private Transform recordsParent;
		/// <summary>
		/// Counts records whose stay has run out and that are still waiting to be shifted out.
		/// </summary>
		private int removeQueue;
		/// <summary>
		/// Index of the first null slot, or -1 when every slot is filled.
		/// </summary>
		private int FirstEmptyPlace => System.Array.FindIndex(records, record => record == null);

		[UsedImplicitly]
		public void Start()
		{
			records = new HitRecord[positions.Count];
			checkLoop = DOVirtual.DelayedCall(0.3f, () =>
			{
				if (activeTween == null)
				{
					CheckQueue();
				}
			}
			).SetLoops(-1);
		}

		[UsedImplicitly]
		public void OnDestroy()
		{
			checkLoop.Kill();
		}


		private Tween RemoveTopRecord()
		{
			var record = records[0];
			record.FadeOut(AnimationDuration);
			return record.transform.DOMove(fadeOutPosition.position, AnimationDuration);
		}

		/// <summary>
		/// Moves slot position into slot position-1 even when it is empty, so gaps travel upward
		/// along with the records.
		/// </summary>
		private void ShiftRecord(int position)
		{
			var record = records[position];

			records[position-1] = record;
			records[position] = null;
			if (record == null)
				return;
			record.transform.DOMove(positions[position - 1].position, AnimationDuration);
		}
		
		private void AppearEvent(int position, HitEvent hitEvent)
		{
			var record = Instantiate(recordPrefab);
			records[position] = record;
			record.Init(hitEvent);
			record.transform.position = positions[position].position;
			record.transform.SetParent(recordsParent);
			record.transform.localScale = Vector3.one;
			record.FadeIn(AnimationDuration);
			// From().SetRelative() starts the record 200 units to the right of its slot in local X
			// and slides it in. This tween blocks the next queue check until it finishes.
			SetAsActiveTween(record.transform.DOLocalMoveX(200f, AnimationDuration).From().SetRelative());
			DOVirtual.DelayedCall(StayDuration, ()=> removeQueue++);
		}

		private void CheckQueue()
		{
			if (addQueue.Count != 0)
			{
				AnimateShow(addQueue.Dequeue());
				return;
			}
			if (removeQueue > 0)
			{
				removeQueue--;
				SetAsActiveTween(ShiftAll());
			}
		}

		private void SetAsActiveTween(Tween tween)
		{
			activeTween = tween.OnComplete(()=>{ activeTween = null; });
		}

		/// <summary>
		/// Fades out the top record and moves every other slot up by one, returning only the
		/// fade-out tween. With three slots, [A,B,C] becomes [B,C,null].
		/// </summary>
		private Tween ShiftAll()
		{
			var tween = RemoveTopRecord();

			for (var i = 1; i < records.Length; i++)
			{
				ShiftRecord(i);
			}

			return tween;
		}

		private void AnimateShow(HitEvent hitEvent)
		{
			if (records[records.Length - 1] != null)
			{
				// The top record leaves before its stay is over, so its own removal is taken
				// from the count in advance.
				removeQueue--;
				ShiftAll();
			}

			AppearEvent(FirstEmptyPlace, hitEvent);
		}

		public void AddEvent(HitEvent hitEvent)
		{
			addQueue.Enqueue(hitEvent);
		}
	}
}
