// Engine stand-in: stands in for UnityEngine.AnimationCurve, a curve of value over time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds (time, value) points and evaluates straight lines between them; before the first point
    /// and after the last it holds their values.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<float> times = new List<float>();
        private readonly List<float> values = new List<float>();

        public AnimationCurve()
        {
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.AddPoint(timeStart, valueStart);
            curve.AddPoint(timeEnd, valueEnd);
            return curve;
        }

        private void AddPoint(float time, float value)
        {
            var index = 0;
            while (index < times.Count && times[index] <= time)
            {
                index++;
            }
            times.Insert(index, time);
            values.Insert(index, value);
        }

        public float Evaluate(float time)
        {
            if (times.Count == 0)
            {
                return 0f;
            }
            if (time <= times[0])
            {
                return values[0];
            }
            var last = times.Count - 1;
            if (time >= times[last])
            {
                return values[last];
            }
            var i = 1;
            while (times[i] < time)
            {
                i++;
            }
            var span = times[i] - times[i - 1];
            var t = span > 0f ? (time - times[i - 1]) / span : 1f;
            return values[i - 1] + (values[i] - values[i - 1]) * t;
        }
    }
}
