/*
 * Game-mode settings for multiplayer races: a ticket costs one energy, rerolls are not free,
 * boosters are not infinite, and weapon slots depend on the profile level. TryLoadLevel starts the
 * energy animation and loads the level a second later, or opens the energy menu when no energy is
 * left. The energy point itself is taken in SpendPrice.
 */
using System.Collections.Generic;
using DeadlyRun.Data;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Tutorial;
using DeadlyRun.Utils;
using DG.Tweening;
using Profile = DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Game
{
	public class RaceMode : IGameMode
	{
		public List<Reward> CreateRewards(int level, int place)
		{
			return RewardHelper.CreateRewardForRaceComplete(level, place, Analytics.RaceType.Multi);
		}

		/// <summary>
		/// Recomputed from the profile level on each access.
		/// </summary>
		public int WeaponSlots => Profile.Weaponry.GetAvailableSlots(Profile.Level.Level);
		public Analytics.RaceType RaceType => Analytics.RaceType.Multi;
		public Price TicketPrice => new Price(CurrencyType.Energy, 1);
		public bool ShouldTrackQuests => true;

		public bool RerollsAreFree => false;

		public bool InfiniteBoosters => false;

		public bool AreAllWeaponsAvailable => false;
		public bool AutoLevelSelectEnabled => true;
		
		/// <summary>
		/// Each read builds a new MatchMaker over all race levels.
		/// </summary>
		public MatchMaker MatchMaker => new MatchMaker(LevelLoader.AllRaceLevels,"r");

		public bool CanLoadGame =>     Profile.Energy.HasEnergy;

		public bool TryLoadLevel(LevelLoader levelLoader)
		{
			if (Profile.Energy.HasEnergy)
			{
				Profile.Energy.AnimateEnergyMinusOne();
				DOVirtual.DelayedCall(1, () => levelLoader.LoadLevel());
				return true;
			}
			else
			{

				GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnEnergyClicked();
				return false;
			}
		}

		public void SpendPrice()
		{
			Profile.Energy.LoseOneEnergyPoint(Analytics.EnergySource.Race);
		}
	}
}
