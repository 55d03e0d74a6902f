/*
 * Shows the profile's energy as "points/slots" text with a lightning icon and a restore timer.
 * Start caches the count, forwards the timer's Elapsed event to the energy object's OnTimer,
 * subscribes to its events and starts the timer if energy isn't full. OnDestroy removes the same
 * four handlers. Each count change pulses the icon, and a drop also spawns a floating label with
 * the negative delta.
 */
using System;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Energy;
using DeadlyRun.UI.Components;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI
{
	public class EnergyIndicator : MonoBehaviour
	{
		[SerializeField, EditorAssigned] private Image lightning;
		[SerializeField, EditorAssigned] private Timer timer;
		[SerializeField, EditorAssigned] private GameObject minusOnePrefab;

		private PlayerEnergy energy;
		private int points;

		private readonly float scale = 0.5f;

		private void UpdateCount(int points)
		{
			// For example, a cached count of 3 and a new count of 1 give a delta of -2, and the
			// label reads "-2".
			var delta = points - this.points;
			this.points = points;
			UpdateRepresentation (delta);
		}

		[UsedImplicitly]
		public void Start()
		{
			energy = Profile.Energy;

			points = energy.Points;
			timer.Text = $"{points}/{Profile.Energy.Slots}";

			timer.Elapsed += energy.OnTimer;
			energy.AmountChanged += UpdateCount;
			energy.AnimateMinusOne += AnimateMinusOne;

			energy.TimerStartRequested += StartTimer;
			if (!energy.IsFull)
			{
				StartTimer(energy.TimeTillRestore, points == 0);
			}
		}

		[UsedImplicitly]
		public void OnDestroy()
		{
			// energy stays null when Start has not run, and in that case nothing was subscribed.
			if (energy != null)
			{
				timer.Elapsed -= energy.OnTimer;
				energy.AmountChanged -= UpdateCount;
				energy.TimerStartRequested -= StartTimer;
				energy.AnimateMinusOne -= AnimateMinusOne;
			}
		}

		public void StartTimer(TimeSpan time, bool updateText)
		{
			// TimerStartRequested also calls this, so if energy is full by then the timer is
			// stopped instead of started.
			if (energy.IsFull)
			{
				timer.Stop();
			}
			else
			{
				timer.StartTimer(time, updateText);
			}
		}

		public void StopTimer() { }

		private void UpdateRepresentation(int delta)
		{
			if (delta > 0)
			{
				StopTimer();
			}
			timer.Text = $"{points}/{Profile.Energy.Slots}";
			// Completing a running pulse returns the icon to its resting scale first, so quick
			// successive changes don't compound the scaling.
			lightning.transform.DOKill (true);
			lightning.transform.DOScale (1.3f, 0.15f).SetLoops (2, LoopType.Yoyo);

			if (delta < 0)
			{
				var lifeStealMinus = Instantiate(minusOnePrefab);
				lifeStealMinus.transform.SetParent (transform.parent);
				lifeStealMinus.transform.position = transform.position;
				lifeStealMinus.transform.localScale = Vector3.one;
				lifeStealMinus.GetComponentInChildren<Text>().text = delta.ToString();
			}
		}

		void AnimateMinusOne()
		{
			// Shows one point less than the cached count, so 5 cached shows "4/slots". points is
			// left unchanged, so the next UpdateCount still takes its delta from the old value.
			timer.Text = $"{points-1}/{Profile.Energy.Slots}";

			lightning.transform.DOKill (true);
			lightning.transform.DOScale (1.3f, 0.15f).SetLoops (2, LoopType.Yoyo);

			var lifeStealMinus = Instantiate(minusOnePrefab);
			lifeStealMinus.transform.SetParent (transform.parent);
			lifeStealMinus.transform.position = transform.position;
			lifeStealMinus.transform.localScale = Vector3.one;
			lifeStealMinus.GetComponentInChildren<Text>().text = "-1";
		}
	}
}
