/*
 * Quest that counts first-place finishes across all races, 5, 7 or 10 by tier.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class TakeFirstPlaceNTimes : QuestWithCounter
    {
        public override string FullDescription
        {
            get { return "Take <color={3}>1-st</color> place <color={1}>{0}</color> times";}
        }

        public override int[] TierValues
        {
            get { return new int[]{5, 7, 10}; }
        }

        public override void FinishRace(int place)
        {
            // Other places leave the count unchanged, and FailRace is not overridden, so a failed
            // race neither adds to the count nor resets it.
            if (place == 1)
            {
                counter++;
            }
            
            // The check runs on every finish, including finishes in other places.
            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new TakeFirstPlaceNTimes(tier);
        }

        public TakeFirstPlaceNTimes(int tier) : base(tier)
        {
        }

        public TakeFirstPlaceNTimes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
