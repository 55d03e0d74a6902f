/*
 * Base for quests that must be met within a single race. counter counts the current race and is
 * reset by FinishRace and FailRace, while topCounter keeps the best count reached. By default the
 * quest completes the moment the count hits N during a race. When OnlyCheckOnFinish is true it
 * completes only from FinishRace, so counts from failed races are discarded.
 */
using System;
using System.Runtime.Serialization;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
    [Serializable]
    abstract class QuestWithCounterPerRun : Quest
    { 
        private int counter;
        private int topCounter;
        
        public QuestWithCounterPerRun(int tier) : base(tier)
        {
            
        }
        
        public QuestWithCounterPerRun(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            try
		    {
		        counter = info.GetInt32("counter");
                topCounter = info.GetInt32("topCounter");
		    }
            catch (InvalidCastException)
            {
                counter = GetJvalue(info, "counter").Value<int>();
                topCounter = GetJvalue(info, "topCounter").Value<int>();
            }
        }
        
        /// <summary>
        /// Empty, so per-race quests show no remaining-amount text.
        /// </summary>
        public override string LeftToDoText
        {
            get { return ""; }
        }
        
        public override string LeftToDoValue
        {
            get { return ""; }
        }

        protected virtual bool OnlyCheckOnFinish
        {
            get { return false; }
        }

        protected void IncrementCounterAndCheck()
        {
            counter += 1;
            if (OnlyCheckOnFinish) return;
            if (counter >= N)
            {
                // Records the race that reached N before completing.
                topCounter = counter;
                Complete();
            }
        }

        public override void FailRace()
        {
            if (!OnlyCheckOnFinish)
            {
                // A failed race still counts toward the best result unless only finished races
                // count.
                topCounter = Mathf.Max(topCounter, counter);
            }
            counter = 0;
        }

        public override void FinishRace(int place)
        {
            topCounter = Mathf.Max(topCounter, counter);
            counter = 0;

            // E.g. N 20 and a finished race with 22 counted actions gives topCounter 22 and
            // completes.
            if (OnlyCheckOnFinish)
            {
                if (topCounter >= N)
                {
                    Complete();
                }
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("counter", counter);
            info.AddValue("topCounter", topCounter);
        }
    }
}
