/*
 * Quest that needs a number of jumps within one race: 20, 30 or 40 by tier. Each jump goes to
 * QuestWithCounterPerRun, which counts per race, resets between races and completes as soon as one
 * race reaches the target.
 */
using System;
using System.Runtime.Serialization;

namespace DeadlyRun.Quests
{
    [Serializable]
    class JumpNTimesPerRun : QuestWithCounterPerRun
    { 
        public JumpNTimesPerRun(int tier) : base(tier)
        {
            
        }
        
        public override int[] TierValues
        {
            get
            {
                return new int[]
                {
                    20, 30, 40
                };
            } 
        }
        
        public override string FullDescription
        {
            get { return "Jump <color={1}>{0}</color> times in a single race"; }
            
        }
        
        public override void Jump()
        {
            // Counting, resetting and the completion check all live in the base class.
            IncrementCounterAndCheck();
        }
        
        public static Quest GetRandom(int tier)
        {
            return new JumpNTimesPerRun(tier);
        }

        public JumpNTimesPerRun(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
