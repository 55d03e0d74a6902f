/*
 * Quest that needs consecutive first-place finishes, 2, 3 or 5 by tier.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class TakeFirstPlaceNTimesInRow : QuestWithCounter
    {
        public override string FullDescription
        {
            get { return "Take <color={3}>1-st</color> place <color={1}>{0}</color> times in a row";}
        }

        public override int[] TierValues
        {
            get { return new int[]{2, 3, 5}; }
        }

        /// <summary>
        /// Only finished races reach here; FailRace is not overridden, so a failed race leaves the
        /// streak unchanged.
        /// </summary>
        public override void FinishRace(int place)
        {
            if (place == 1)
            {
                counter++;
            }
            else
            {
                // Any finish other than first breaks the streak; e.g. with N 3, places 1, 1, 2, 1
                // give counts 1, 2, 0, 1.
                counter = 0;
            }

            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new TakeFirstPlaceNTimesInRow(tier);
        }

        public TakeFirstPlaceNTimesInRow(int tier) : base(tier)
        {
        }

        public TakeFirstPlaceNTimesInRow(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
