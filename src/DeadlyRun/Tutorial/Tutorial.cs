/*
 * Runs the in-race tutorial. On scene start it hides the jump and use buttons and shows a welcome
 * panel for six seconds. It then waits frame by frame until the race and the local player exist,
 * and hooks the analytics and ground-speed events. Each Show/Start method is called by a
 * TutorialTrigger: it dims the screen, slows time, moves the relevant button onto the tutorial
 * canvas and usually spawns a hint prefab. The matching handler, fired by a player event, ends the
 * trigger, moves the button back to the main canvas, restores time and destroys the hint tracked
 * in the single currentTutor field.
 */
using System.Collections;
using Analytics;
using DeadlyRun.Game.Items;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Tutorial
{
	public class Tutorial : global::Utils.SingletonMonoBehaviour<Tutorial>
	{
		[SerializeField, EditorAssigned] private GameObject BeforeStartTutorialPrefab;
		[SerializeField, EditorAssigned] private GameObject JumpTutorialPrefab;
		[SerializeField, EditorAssigned] private GameObject WeaponTutorialPrefab;
		[SerializeField, EditorAssigned] private GameObject BoostTutorialPrefab;
		[SerializeField, EditorAssigned] private GameObject TutorialCounterPrefab;
        
		[SerializeField, EditorAssigned] private Animator tutorialScenario;

		private const string TutorialCanvas = "TutorialCanvas";
		private const string JumpButton = "JumpButton";
		private const string WeaponButton = "UseButton";
		private const string BoostButton = "RunButton";
		private const string Canvas = "Canvas";

		private PlayerController playerController;

		/// <summary>
		/// Cached in Start because GameObject.Find does not return inactive objects, and these
		/// buttons are reactivated later through these references.
		/// </summary>
		private GameObject useButton;
		private GameObject jumpButton;
		private GameObject currentTutor;

		/// <summary>
		/// Set by any ground speed change seen after Start, so the boost step is skipped when such
		/// a change happened before it.
		/// </summary>
		private bool alreadyEaten;
        
		private IEnumerator Start()
		{
			An.TutorialFlow(TutorialPart.Prepare);
			useButton = GameObject.Find(WeaponButton);
			useButton.SetActive(false);
			jumpButton = GameObject.Find(JumpButton);
			jumpButton.SetActive(false);
			var welcome = Instantiate(BeforeStartTutorialPrefab);
			welcome.transform.SetParent(GameObject.Find(TutorialCanvas).transform, false);
			Destroy(welcome, 6);

			// Polls once per frame because the race and the local player may not exist yet when
			// this component starts.
			while (GameSceneController.Instance.Race == null)
            {
	            yield return null;
            }
			GameSceneController.Instance.Race.Started += RaceOnStarted;
			GameSceneController.Instance.Race.LocalPlayerFinished += RaceOnFinished;
			while (GameSceneController.Instance.LocalPlayer == null) yield return null;
			playerController = GameSceneController.Instance.LocalPlayer;
			playerController.GroundSpeedChanged += PlayerControllerOnGroundSpeedChanged;
		}

		private void PlayerControllerOnGroundSpeedChanged(Vector3 vector3)
		{
			alreadyEaten = true;
		}

		private void RaceOnFinished(int place, System.TimeSpan timeSpan)
		{
			An.TutorialFlow(TutorialPart.Finished);
		}

		private void RaceOnStarted()
		{
			An.TutorialFlow(TutorialPart.Start);
		}

		public void StartJumpTutorial(TutorialTrigger trigger)
		{
			An.TutorialFlow(TutorialPart.JumpTutor);
			FadeIn();
			jumpButton.SetActive(true);
			Move(JumpButton, TutorialCanvas);
			currentTutor = Instantiate(JumpTutorialPrefab);
			currentTutor.transform.SetParent(GameObject.Find(TutorialCanvas).transform, false);
			playerController = GameSceneController.Instance.LocalPlayer;
			
			// The handler stays subscribed after the step, so later jumps return early through the
			// trigger.Ended check.
			GameSceneController.Instance.LocalPlayer.PlayerJumped += () => OnPlayerJump(trigger);
		}

		public void OnPlayerJump(TutorialTrigger trigger)
		{
			if (trigger.Ended) return;
			
			An.TutorialFlow(TutorialPart.Jumped);
			trigger.End();
			Move(JumpButton, Canvas);
			FadeOut();
			Destroy(currentTutor);
		}

		public void ShowWeaponTutorial(TutorialTrigger trigger)
		{
			An.TutorialFlow(TutorialPart.WeaponTutor);

			FadeIn();
			useButton.SetActive(true);
			Move(WeaponButton, TutorialCanvas);
			currentTutor = Instantiate(WeaponTutorialPrefab);
			currentTutor.transform.SetParent(GameObject.Find(TutorialCanvas).transform, false);
			
			playerController = GameSceneController.Instance.LocalPlayer;
			// The item type is ignored, so any item use completes the step.
			playerController.ItemUsed += type => OnItemUsed(trigger);
		}

		private void OnItemUsed(TutorialTrigger trigger)
		{
			if (trigger.Ended) return;
					
			An.TutorialFlow(TutorialPart.WeaponUsed);
			
			trigger.End();
			Move(WeaponButton, Canvas);
			FadeOut();
			Destroy(currentTutor);
		}

		public void ShowBoostTutorial(TutorialTrigger trigger)
		{
			An.TutorialFlow(TutorialPart.BoostTutor);

			// If a ground speed change was already seen, the step is logged and ended without
			// dimming or prompting.
			if (alreadyEaten)
			{
				An.TutorialFlow(TutorialPart.Boosted);
				trigger.End();
				return;
			}
			playerController.GroundSpeedChanged += speed => OnBoostUsed(trigger);
			FadeIn();
			Move(BoostButton, TutorialCanvas);
			// Makes sure the stomach holds at least one item before the boost prompt appears.
			if (playerController.Stomach.Count == 0)
			{
				playerController.Stomach.Add(new Nutrition(), false);
			}
			currentTutor = Instantiate(BoostTutorialPrefab);
			currentTutor.transform.SetParent(GameObject.Find(TutorialCanvas).transform, false);
		}

		private void OnBoostUsed(TutorialTrigger trigger)
		{
			if (trigger.Ended) return;
			
			An.TutorialFlow(TutorialPart.Boosted);
			
			trigger.End();
			Move(BoostButton, Canvas);
			FadeOut();
			Destroy(currentTutor);
		}

		public void ShowGiftTutorial(TutorialTrigger trigger)
		{
			An.TutorialFlow(TutorialPart.GiftTutor);
			
			FadeIn();
			Move(JumpButton, TutorialCanvas);
			playerController = GameSceneController.Instance.LocalPlayer;
			playerController.PlayerJumped += () => OnGiftUsed(trigger);
			// Ends the step after three seconds even without a jump; whichever path runs second
			// stops at the Ended check.
			DOVirtual.DelayedCall(3, () => OnGiftUsed(trigger));
		}

		private void OnGiftUsed(TutorialTrigger trigger)
		{
			if (trigger.Ended) return;
			
			An.TutorialFlow(TutorialPart.GiftTaken);
			
			trigger.End();
			Move(JumpButton, Canvas);
			FadeOut();
		}

		private void Move(string obj, string parent)
		{
			// Reparents the object by name; passing false keeps the button's local layout under
			// the new canvas.
			var button = GameObject.Find(obj);
			button.transform.SetParent(GameObject.Find(parent).transform, false);
		}

		private void FadeIn()
		{
			Fade(0.5f);
			// Time.timeScale is global, and while a trigger is started its Update also rewrites it
			// every frame from the player's distance.
			Time.timeScale = 0.05f;
		}

		private void FadeOut()
		{
			Time.timeScale = 1;
			Fade(0);
		}

		private void Fade(float alpha)
		{
			var fade = GameObject.Find("TutorialFade").GetComponent<Image>();
			// Tweens the fade image to black with the given alpha over 0.1 seconds: 0.5 dims the
			// screen and 0 clears it.
			fade.DOColor(new Color(0,0,0, alpha), 0.1f);
		}

		public void StartCounting()
		{
			var counter = Instantiate(TutorialCounterPrefab);
			counter.transform.SetParent(GameObject.Find(TutorialCanvas).transform, false);
			An.TutorialFlow(TutorialPart.Countdown);
		}

		public void DisableAllTriggers()
		{
			// Ending each trigger stops its slow-motion and marks it Ended, so any handlers still
			// subscribed return early.
			var triggers = FindObjectsOfType<TutorialTrigger>();
			foreach (var t in triggers)
			{
				t.End();
			}
		}
	}
}
