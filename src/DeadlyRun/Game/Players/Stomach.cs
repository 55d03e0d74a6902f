/*
 * Holds collected brains until they are eaten. Add stores brains up to Capacity, which is one per
 * entry in the configured BrainsDuration array. EatAll empties the stomach in one go and raises
 * Multiplier to the acceleration value. A delayed tween then calls ResetStomach after a duration
 * chosen by how many brains were eaten. ResetStomach restores the multiplier to 1 and signals that
 * eating is possible again. Events report fullness, multiplier and eat-state changes, and two
 * counters feed analytics with brains picked overall and since the last boost.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.UI.Game.Items;
using DG.Tweening;

namespace DeadlyRun.Game.Players
{
    public class Stomach
    {
        /// <summary>
        /// Events start with empty handlers, so raising them needs no null check.
        /// </summary>
        public event Action<int> FoodEaten = (a) => { };
        public event Action<int> StomachFullnessChanged = (a) => { };
        public event Action AbleToEat = () => { };
        public event Action UnableToEat = () => { };
        public event Action<float> MultiplierChanged = (a) => { };

        public int Capacity { get; private set; }
        public int Count => foodInside.Count;
        public bool IsFull => foodInside.Count == Capacity;
        private float multiplier = 1;

        public float Multiplier
        {
            get => multiplier;
            private set
            {
                if (multiplier != value)
                {
                    multiplier = value;
                    MultiplierChanged(value);
                }
            }
        }

        public PlayerValues Values { get; set; }
        public float AddedPercentage { get; set; } = 0;
        private readonly List<Nutrition> foodInside = new List<Nutrition>();

        private int boostUsageTotal = 0;
        private Tween resetCall;

        public Stomach()
        {
            Capacity = AppConfig.GameConfig.BrainsDuration.Length;
        }

        public void Add(Nutrition nutrition, bool sendToAnalytics)
        {
            // Both counters advance even when the stomach is full and the brain is dropped.
            totalPickedBrains++;
            afterBoostPickedBrains++;
            if (sendToAnalytics)
            {
                Analytics.An.GetBrains(totalPickedBrains, afterBoostPickedBrains);
            }
            if (IsFull)
            {
                return;
            }

            foodInside.Add(nutrition);
            StomachFullnessChanged(foodInside.Count);
        }

        public void EatAll(bool sendToAnalytics)
        {
            if (Count == 0)
            {
                return;
            }

            UnableToEat();
            Multiplier = Values.Get(Configs.PlayerParam.Acceleration);
            // A later EatAll cancels the pending reset, so an earlier timer cannot end a newer
            // boost early.
            resetCall?.Kill();
            resetCall = DOVirtual.DelayedCall(AccelerationDuration, ResetStomach, false);
            FoodEaten(foodInside.Count);
            var eatenCount = foodInside.Count;
            foodInside.Clear();
            StomachFullnessChanged(0);
            if (sendToAnalytics)
            {
                // The eaten count is cast straight to the analytics BoostMultiplier enum.
                var boostMultiplier = eatenCount;
                var boostTotal = ++boostUsageTotal;
                Analytics.An.UseBoost((Analytics.BoostMultiplier) boostMultiplier, boostTotal);
            }
            afterBoostPickedBrains = 0;
        }

        /// <summary>
        /// Indexes by count minus one, so three stored brains select BrainsDuration[2]. It is valid
        /// only while the list is non-empty, which is why EatAll reads it before clearing.
        /// </summary>
        private float AccelerationDuration => AppConfig.GameConfig.BrainsDuration[foodInside.Count - 1];

        /// <summary>
        /// Also called on a fall, which ends any boost early; the delayed call from EatAll still
        /// fires later unless a newer EatAll has replaced it.
        /// </summary>
        public void ResetStomach()
        {
            AbleToEat();
            Multiplier = 1;
            FoodEaten(0);
        }

        int totalPickedBrains = 0;
        int afterBoostPickedBrains = 0;
    }
}
