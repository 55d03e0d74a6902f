using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// Base class for all rewards.
    /// </summary>
    public abstract class Reward
    {

        #region Abstract

            /// <summary>
            /// Type of the reward.
            /// </summary>
            public abstract RewardType Type { get; }

            /// <summary>
            /// Amount of the reward.
            /// </summary>
            public abstract int Amount { get; protected set; }

            /// <summary>
            /// True if this reward has amount.
            /// </summary>
            public abstract bool HasAmount { get; }

            /// <summary>
            /// Gives reward.
            /// </summary>
            public abstract void Get();

        #endregion

        /// <summary>
        /// Provides reward icon.
        /// </summary>
        public virtual GameObject View
        {
            // Builds a new icon on every read; the sprite is null for types that Icons has no
            // sprite for.
            get
            {
                var icon = Icons.GetIconView();
                icon.sprite = Icons.GetRewardIcon(Type);
                return icon.gameObject;
            }
        }

        public override string ToString()
        {
            // For example, "[400 of Coins]".
            return string.Format("[{0} of {1}]", Amount, Type);
        }
    }
}
