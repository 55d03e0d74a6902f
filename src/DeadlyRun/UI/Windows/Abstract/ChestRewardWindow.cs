/*
 * A reward window that also switches on one of three amount graphics, chosen by the type of the
 * first reward.
 */
namespace DeadlyRun.UI.Windows.Abstract
{
    using DeadlyRun.Game.Players.Rewards;
    using JetBrains.Annotations;
    using System.Collections.Generic;
    using UnityEngine;

    public class ChestRewardWindow : RewardWindow
    {
        [EditorAssigned]
        [SerializeField]
        private GameObject smallAmount;

        [EditorAssigned]
        [SerializeField]
        private GameObject middleAmount;

        [EditorAssigned]
        [SerializeField]
        private GameObject bigAmount;

        /// <summary>
        /// After the base setup, an empty list shows no amount graphic. If the first reward is
        /// Teeth or Weapon, bigAmount is turned on; Clothes or Perks turn on middleAmount; any
        /// other type turns on smallAmount. Only one graphic is switched on, and none is switched
        /// off here.
        /// </summary>
        public override void Init(List<Reward> rewards)
        {
            base.Init(rewards);

            if (rewards.Count == 0)
            {
                return;
            }

            switch (rewards[0].Type)
            {
                case RewardType.Teeth:
                case RewardType.Weapon:
                    bigAmount.SetActive(true);
                    break;

                case RewardType.Clothes:
                case RewardType.Perks:
                    middleAmount.SetActive(true);
                    break;

                default:
                    smallAmount.SetActive(true);
                    break;
            }
        }
    }
}
