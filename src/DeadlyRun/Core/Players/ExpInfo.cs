/*
 * Holds one experience snapshot: the experience value, the level it falls in and that level's
 * lower and upper bounds, all set once in the constructor. Equality and hashing use only ExpValue,
 * so two instances with ExpValue 120 are equal even if their Level differs. Equals(object) also
 * needs the exact same runtime type.
 */
using System;

namespace DeadlyRun.Core.Players
{
    public class ExpInfo : IEquatable<ExpInfo>
    {
        public int ExpValue
        {
            get; private set;
        }

        public int LevelLowerBound
        {
            get;
            private set;
        }

        public int LevelUpperBound
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }

        public ExpInfo(int expValue, int levelLowerBound, int levelUpperBound, int level)
        {
            ExpValue = expValue;
            LevelLowerBound = levelLowerBound;
            LevelUpperBound = levelUpperBound;
            Level = level;
        }

        public bool Equals(ExpInfo other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ExpValue == other.ExpValue;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ExpInfo) obj);
        }

        /// <summary>
        /// Returns ExpValue so that instances Equals treats as equal always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ExpValue;
        }

        /// <summary>
        /// The static object.Equals handles null on either side before calling the virtual Equals,
        /// so null == null is true and a null operand never throws.
        /// </summary>
        public static bool operator ==(ExpInfo left, ExpInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ExpInfo left, ExpInfo right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return $"ExpValue: {ExpValue}, LevelLowerBound: {LevelLowerBound}, LevelUpperBound: {LevelUpperBound}, Level: {Level}";
        }
    }
}
