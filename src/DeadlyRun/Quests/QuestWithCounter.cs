/*
 * Adds an integer progress counter, shared with subclasses and saved as "counter" next to the base
 * quest data, and reports the remaining amount as N minus that counter.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
    [Serializable]
    public abstract class QuestWithCounter : Quest
    {
        protected int counter;

        public QuestWithCounter(int tier) : base(tier)
        {
        }

        public QuestWithCounter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            try
            {
                // Same typed read with a JValue fallback as in the base constructor.
                counter = info.GetInt32("counter");
            }
            catch (InvalidCastException)
            {
                counter = GetJvalue(info, "counter").Value<int>();
            }
        }
        
        public override string LeftToDoValue
        {
            // E.g. N 150 and counter 40 shows 110.
            get { return (N - counter).ToString(); }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("counter", counter);
        }
    }
}
