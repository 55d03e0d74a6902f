/*
 * Quest that adds up distance from Move calls and completes once the total reaches 500, 1000 or
 * 2000 by tier; the float distance is saved as "counter".
 */
using System;
using System.Runtime.Serialization;
using DeadlyRun.Core.Players;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
    [Serializable]
    class RunForNMeters : Quest
    {
        private float counter;

        public RunForNMeters(int tier) : base(tier)
        {
        }

        public RunForNMeters(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            try
		    {
                // GetSingle reads the float; the JValue fallback covers entries that cannot be
                // cast directly.
                counter = info.GetSingle("counter");
		    }
            catch (InvalidCastException)
            {
                counter = GetJvalue(info, "counter").Value<float>();
		    }
        }

        public override int[] TierValues
        {
            get
            {
                return new int[]
                {
                    500, 1000, 2000
                };
            }
        }

        public override string FullDescription
        {
            get { return "Run <color={1}>{0}</color> meters";}
        }

        public override string LeftToDoValue
        {
            // Rounds the remaining float, e.g. N 500 and counter 123.6 gives 376.
            get { return Mathf.RoundToInt(N - counter).ToString(); }
        }

        public override void Move(Vector3 vector3)
        {
            // Only the x component counts, as an absolute value, so movement in either x direction
            // adds distance and y and z are ignored.
            counter += Mathf.Abs(vector3.x);

            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new RunForNMeters(tier);
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("counter", counter);
        }
    }
}
