/*
 * Local race used for the tutorial: the player gets starting place 1, the countdown waits for a
 * fixed delay, and starting the race marks the tutorial race done.
 */
using System.Collections;
using System.Collections.Generic;
using DeadlyRun.Tutorial;
using DeadlyRun.Utils;
using UnityEngine;
using Tutorial = DeadlyRun.Tutorial.Tutorial;
using Profile = DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Game
{
	internal class TutorialRace : LocalRace
	{
		private const int PlayersPlaceInTutorial = 1;

		protected override void OnStartedRace()
		{
			Profile.Tutorial.CompleteTutorialRace();
		}

		protected override List<int> CreateStartingPlacesQueue()
		{
			var others = base.CreateStartingPlacesQueue();
			// Removing before inserting keeps 1 from appearing twice; [3,1,2] becomes [1,3,2].
			others.Remove(PlayersPlaceInTutorial);
			others.Insert(0, PlayersPlaceInTutorial);

			return others;
		}

		protected virtual int GetNextPlayerStartingPlace()
		{
			return PlayersPlaceInTutorial;
		}

		protected override IEnumerator PreStartCounter()
		{
			// A 7 s lead-in is followed by a 5 s countdown, so the race starts 12 s in.
			yield return new WaitForSeconds(7f);
			GameUI.StartCountdown(5);
			Tutorial.Tutorial.Instance.StartCounting();
			yield return new WaitForSeconds(5f);
			StartRace();
		}

		protected override void OnAfterSpawnAllowed()
		{
		}
	}
}
