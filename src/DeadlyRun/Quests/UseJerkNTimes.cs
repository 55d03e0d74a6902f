/*
 * Quest that counts each UseJerk event across all races and completes when the total reaches 30,
 * 40 or 50 by tier.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class UseJerkNTimes : QuestWithCounter
    {
        public override string FullDescription
        {
            get { return "Use brains <color={1}>{0}</color> times";}
        }

        public override int[] TierValues
        {
            get { return new int[]{30, 40, 50}; }
        }

        public override void UseJerk()
        {
            // The count lives in QuestWithCounter and is saved with the quest, so it carries over
            // between sessions.
            counter += 1;

            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new UseJerkNTimes(tier);
        }

        public UseJerkNTimes(int tier) : base(tier)
        {
        }

        public UseJerkNTimes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
