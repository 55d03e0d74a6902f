/*
 * Energy is loaded from the cloud save, and the constructor catches up on points restored while
 * the game was closed. Every later change raises AmountChanged and is written back through Save.
 * Dropping below full starts the restore clock and raises TimerStartRequested, so an indicator can
 * count down and then call OnTimer, which credits due points and restarts the countdown until
 * full. restoreStart is the shared state: it moves forward only in whole RestoreTime steps, or
 * resets to now when a point is lost from full.
 */
using System;
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Game.Players.Energy
{
    /// <summary>
    /// Energy points spent on races. Below full, one point comes back every RestoreTime, counted
    /// from RestoreStart in UTC, also while the game is closed.
    /// </summary>
    public class PlayerEnergy
    {
        public const int DefaultSlots = 5;
        public static readonly TimeSpan RestoreTime = TimeSpan.FromMinutes(10);

        private DateTime restoreStart;

        public int Points { get; private set; }
        public int Slots { get; private set; }

        public bool HasEnergy => Points > 0;
        public bool IsFull => Points >= Slots;

        public TimeSpan TimeTillRestore
        {
            get
            {
                var left = restoreStart + RestoreTime - DateTime.UtcNow;
                // Clamped so that an overdue timer reports zero rather than a negative span.
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        public event Action<int> AmountChanged = delegate { };
        public event Action<TimeSpan, bool> TimerStartRequested = delegate { };
        public event Action AnimateMinusOne = delegate { };

        private PlayerEnergy(EnergySave save)
        {
            Points = save.Points;
            Slots = save.Slots;
            // The ticks are read back as UTC, so differences with DateTime.UtcNow stay consistent.
            restoreStart = new DateTime(save.RestoreStartTicks, DateTimeKind.Utc);
            // The catch-up changes Points and restoreStart without raising events or saving, so
            // they reach storage at the next Save.
            RestoreByTime();
        }

        public static async Task<PlayerEnergy> Load()
        {
            var save = await SaveController.TryLoadFromCloud<EnergySave>(SaveType.Energy);
            return new PlayerEnergy(save);
        }

        public void Save()
        {
            SaveController.Save(new EnergySave(Points, Slots, restoreStart.Ticks));
        }

        /// <summary>
        /// Gives back one point for each whole RestoreTime passed since the timer started.
        /// </summary>
        private bool RestoreByTime()
        {
            if (IsFull)
            {
                return false;
            }
            // Integer division counts only whole periods. For example, 25 minutes passed gives
            // 25/10 = 2 points.
            var passed = (int) ((DateTime.UtcNow - restoreStart).Ticks / RestoreTime.Ticks);
            if (passed <= 0)
            {
                return false;
            }
            Points = Math.Min(Slots, Points + passed);
            // The clock moves by whole periods only, so in the 25-minute case the 5 leftover
            // minutes count toward the next point.
            restoreStart += TimeSpan.FromTicks(RestoreTime.Ticks * passed);
            return true;
        }

        /// <summary>
        /// Called when the indicator's timer runs out: the due point comes back and, below full,
        /// the timer starts again.
        /// </summary>
        public void OnTimer()
        {
            if (RestoreByTime())
            {
                AmountChanged(Points);
                Save();
            }
            if (!IsFull)
            {
                // The second argument is true when the player has no energy left.
                TimerStartRequested(TimeTillRestore, Points == 0);
            }
        }

        public void LoseOneEnergyPoint(EnergySource source)
        {
            if (!HasEnergy)
            {
                return;
            }
            // Restoring starts counting at the moment energy drops below full.
            if (IsFull)
            {
                restoreStart = DateTime.UtcNow;
            }
            Points--;
            An.SpendEnergy(1, source);
            Core.Players.Profile.Quests.UseEnergy();
            AmountChanged(Points);
            TimerStartRequested(TimeTillRestore, Points == 0);
            Save();
        }

        public void AnimateEnergyMinusOne()
        {
            AnimateMinusOne();
        }

        public void FullRestore(EnergySource source, bool notify)
        {
            // For example, Slots 5 and Points 2 restore 3, which is the amount reported to
            // analytics. restoreStart is left as is.
            var restored = Slots - Points;
            if (restored <= 0)
            {
                return;
            }
            Points = Slots;
            An.GetEnergy(restored, source);
            // With notify false, the change is still saved but AmountChanged stays silent.
            if (notify)
            {
                AmountChanged(Points);
            }
            Save();
        }

        /// <summary>
        /// One more slot, filled at once.
        /// </summary>
        public void IncreaseLimit()
        {
            Slots++;
            Points++;
            AmountChanged(Points);
            Save();
        }

        public void AddPoint()
        {
            // No cap here, so Points may exceed Slots; IsFull then holds and time restoring stops.
            Points++;
            AmountChanged(Points);
            Save();
        }

        public void RemovePoint()
        {
            if (IsFull)
            {
                restoreStart = DateTime.UtcNow;
            }
            // Clamped at zero, yet the events and the save still happen on empty. Unlike
            // LoseOneEnergyPoint, this reports nothing to analytics or quests.
            Points = Math.Max(0, Points - 1);
            AmountChanged(Points);
            TimerStartRequested(TimeTillRestore, Points == 0);
            Save();
        }
    }
}
