using System;
using DeadlyRun.Tools;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
	/// <summary>
	/// Fades a window's canvas group in and out. A faded-out window stops taking input but stays
	/// alive, so it can be faded in again.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class GuiFader : MonoBehaviour
	{
		[SerializeField, EditorAssigned] private float duration = 0.3f;

		private CanvasGroup canvasGroup;
		private Tween tween;

		private CanvasGroup Group => canvasGroup ? canvasGroup : canvasGroup = GetComponent<CanvasGroup>();

		public void FadeIn()
		{
			Group.interactable = true;
			Group.blocksRaycasts = true;
			Fade(1f, null);
		}

		/// <summary>
		/// Input is cut at once; onFinished runs when the window is fully transparent.
		/// </summary>
		public void FadeOut(Action onFinished = null)
		{
			Group.interactable = false;
			Group.blocksRaycasts = false;
			Fade(0f, onFinished);
		}

		private void Fade(float alpha, Action onFinished)
		{
			// A new fade replaces a running one, whose callback is then never called.
			tween.Kill();
			tween = Group.DoAlpha(alpha, duration).OnComplete(() =>
			{
				tween = null;
				onFinished?.Invoke();
			});
		}
	}
}
