/*
 * Holds the player's boosters as (type, count) pairs, with at most Capacity distinct types, a
 * running total and a Modified event raised after every add or removal. The event and the total
 * are marked NonSerialized, so they are excluded from serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debug = UnityEngine.Debug;
namespace DeadlyRun.Core.Players.Boosters
{
    [Serializable]
    public class BoostersChest
    {
        [NonSerialized]
        private Action modified;
        [NonSerialized]
        private int totalBoostersCount = 0;


        public event Action Modified
        {
            add { modified += value; }
            remove { modified -= value; }
        }

        public List<Tuple<BoosterType, int>> Boosters { get; private set; }

        public int Capacity { get; private set; }
        
        public bool HasAnyBoosters
        {
            get => TotalBoostersCount > 0;
        }

        public int TotalBoostersCount
        {
            get
            {
                return totalBoostersCount;
            }

            private set
            {
                // A negative total is clamped to 0 with a warning, so the total never goes below
                // zero.
                if (value < 0)
                {
                    Debug.LogWarning("Booster count is <0");
                    totalBoostersCount = 0;
                }
                else
                {
                    totalBoostersCount = value;
                }
            }
        }

        public BoostersChest(int capacity)
        {
            // The empty handler lets modified() be called without a null check on a constructed
            // chest.
            Modified += () => { };
            Capacity = capacity;
            Boosters = new List<Tuple<BoosterType, int>>();
            TotalBoostersCount = 0;
        }
        
        public bool HasSpaceForBooster(BoosterType type)
        {
            // A type fits if there is room for another distinct type or if it is already present,
            // since it then stacks. Example: with capacity 3 and three types held, only those
            // three can be added.
            return Boosters.Count < Capacity || Boosters.Any(pair => pair.First == type);
        }

        /// <summary>
        /// Does not check Capacity itself.
        /// </summary>
        public void AddBooster(BoosterType type, int number = 1)
        {
            var tuple = Boosters.FirstOrDefault(pair => pair.First == type);
            if (tuple == null)
            {
                Boosters.Add(new Tuple<BoosterType, int>(type, number));
            }
            else
            {
                // Second is assigned in place, so this Tuple is mutable and the list entry changes
                // without being replaced.
                tuple.Second = tuple.Second + number;
            }

            TotalBoostersCount += number;
            modified();
        }

        public void DecrementOrRemove(BoosterType boosterType)
        {
            var tuple = Boosters.FirstOrDefault(kvp => kvp.First == boosterType);
            // A count of 1 removes the entry, so the list keeps only positive counts.
            if (tuple.Second == 1)
            {
                Boosters.Remove(tuple);
            }
            else
            {
                tuple.Second--;
            }

            TotalBoostersCount--;
            modified();
        }

        /// <summary>
        /// A type not in the chest reports 0.
        /// </summary>
        public int GetBoosterAmounts(BoosterType booster)
        {
	        var tuple = Boosters.FirstOrDefault(kvp => kvp.First == booster);
	        if (tuple == null)
	        {
		        return 0;
	        }
	        
	        return tuple.Second;
        }
    }
}
