/*
 * Quest that counts every jump across all races and completes once the total reaches its tier's
 * target of 100, 150 or 200 jumps.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class JumpNTimes : QuestWithCounter
    {
        public JumpNTimes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string FullDescription
        {
            get { return "Jump <color={1}>{0}</color> times";}
        }

        public override int[] TierValues
        {
            get { return new int[]{100, 150, 200}; }
        }

        public override void Jump()
        {
            // counter belongs to QuestWithCounter and is saved with the quest, so jumps from
            // earlier sessions still count.
            counter += 1;

            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new JumpNTimes(tier);
        }

        public JumpNTimes(int tier) : base(tier)
        {
        }
    }
}
