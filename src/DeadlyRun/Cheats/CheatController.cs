/*
 * Debug actions on the player profile, exposed as public methods marked UsedImplicitly so outside
 * code can call them. Most change one profile value directly: energy points, keys, tickets,
 * experience, two currencies, unlocked clothes or the last daily reward date. The two reset
 * methods clear PlayerPrefs, destroy the menu controller, profile and runtime config objects, show
 * the splash and load the Loading scene. Currency and experience grants are tagged with the cheat
 * analytics type.
 */
using DeadlyRun.Configs;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using DG.Tweening;
using JetBrains.Annotations;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using UnityEngine;
using UnityEngine.SceneManagement;
using Wallet = DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Cheats
{
	public class CheatController : MonoBehaviour
	{
		[UsedImplicitly]
		public void ResetProfile()
		{
			PlayerPrefs.DeleteAll();
			// These objects are destroyed before the scene load so that state they held from
			// before the wipe does not carry into the reloaded game.
			DestroyGlobals ();
			Fader.ActivateSplash ();
			SceneManager.LoadScene("Loading");
		}

		[UsedImplicitly]
		public void ResetProfileWithoutTutorial()
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt (LocalSaver.VersionKey, LocalSaver.SavesVersion);
			Profile.Tutorial.SkipTutorialRace ();
			// Unlike ResetProfile, teardown waits 0.1 s inside a DOTween delayed call, and the
			// same order of destroy, splash, then load is kept.
			DOVirtual.DelayedCall (0.1f, () => {
				DestroyGlobals();
				Fader.ActivateSplash();
				SceneManager.LoadScene("Loading");
			});
		}

		void DestroyGlobals() {
			Destroy (MenuSceneController.Instance.gameObject);
			Destroy (Profile.Instance.gameObject);
			Destroy (RunTimeConfig.Instance.gameObject);
		}

		[UsedImplicitly]
		public void AddEnergyPoint()
		{
			Profile.Energy.AddPoint();
		}

		[UsedImplicitly]
		public void RemoveEnergyPoint()
		{
			Profile.Energy.RemovePoint();
		}

		[UsedImplicitly]
		public void AddKey()
		{
			Profile.Inventory.Keys++;
		}

		[UsedImplicitly]
		public void RemoveKey()
		{
			// Keeps the key count from going below zero.
			if (Profile.Inventory.Keys > 0)
				Profile.Inventory.Keys--;
		}

		[UsedImplicitly]
		public void AddTicket()
		{
			Profile.Inventory.UpdateTickets (1);
		}

		[UsedImplicitly]
		public void RemoveTicket()
		{
			Profile.Inventory.UpdateTickets (-1);
		}

		[UsedImplicitly]
		public void AddExp(int amount)
		{
			Profile.Level.AddExp(amount, Analytics.CurrencyItemType.Cheat, Analytics.RaceType.Practice);
		}

		[UsedImplicitly]
		public void AddCoins(int amount)
		{
			Profile.Wallet.AddCurrency(Wallet.CurrencyType.CoinZ, amount, Analytics.CurrencyItemType.Cheat);
		}

		[UsedImplicitly]
		public void AddTeeth(int amount)
		{
			Profile.Wallet.AddCurrency(Wallet.CurrencyType.Teeth, amount, Analytics.CurrencyItemType.Cheat);
		}

		[UsedImplicitly]
		public void UnblockAllClothes()
		{
			Profile.Inventory.UnblockAll();
		}

		[UsedImplicitly]
		public void ResetDailyReward()
		{
			Profile.Inventory.UpdateLastDailyRewardDate("TMP");
		}
	}
}
