using System;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Game.Players.Energy
{
    [Serializable]
    public class EnergySave : ISaveable<EnergySave>
    {
        public int Points;
        public int Slots;

        /// <summary>
        /// UTC ticks of the moment the restore timer last started counting.
        /// </summary>
        public long RestoreStartTicks;

        public SaveType Type => SaveType.Energy;

        public ISaveable ForCloud()
        {
            return this;
        }

        public EnergySave(int points, int slots, long restoreStartTicks)
        {
            Points = points;
            Slots = slots;
            RestoreStartTicks = restoreStartTicks;
        }

        /// <summary>
        /// A new player starts with every slot full.
        /// </summary>
        public EnergySave()
        {
            Slots = PlayerEnergy.DefaultSlots;
            Points = Slots;
            RestoreStartTicks = DateTime.UtcNow.Ticks;
        }
    }
}
