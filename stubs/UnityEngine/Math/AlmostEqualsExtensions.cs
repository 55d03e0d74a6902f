// Engine stand-in: stands in for the AlmostEquals helpers on Vector3 and float that the game calls.
namespace UnityEngine
{
    public static class AlmostEqualsExtensions
    {
        /// <summary>True when the two points are closer than tolerance.</summary>
        public static bool AlmostEquals(this Vector3 target, Vector3 second, float tolerance)
        {
            return (target - second).magnitude < tolerance;
        }

        /// <summary>True when the two numbers differ by less than tolerance.</summary>
        public static bool AlmostEquals(this float target, float second, float tolerance)
        {
            return System.Math.Abs(target - second) < tolerance;
        }
    }
}
