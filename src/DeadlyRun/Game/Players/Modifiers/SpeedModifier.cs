using System.Collections.Generic;
using System.Linq;

namespace DeadlyRun.Game.Players.Modifiers
{
    /// <summary>
    /// Multiplies the player's run speed while it is on: 0.5 halves it, 1.5 makes it half again as
    /// fast. PlayerController recalculates the speed whenever one is applied or removed.
    /// </summary>
    public class SpeedModifier : Modifier
    {
        public float speedModifier = 1f;

        /// <summary>
        /// The start multiplier times every modifier's factor; a modifier applied twice counts
        /// twice. For example, 1.2 with modifiers 0.5 and 0.5 gives 0.3.
        /// </summary>
        public static float CalculateTotalMultiplier(IEnumerable<SpeedModifier> modifiers, float multiplier)
        {
            return modifiers.Aggregate(multiplier, (total, modifier) => total * modifier.speedModifier);
        }
    }
}
