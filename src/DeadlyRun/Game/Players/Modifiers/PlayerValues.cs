using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;

namespace DeadlyRun.Game.Players.Modifiers
{
    /// <summary>
    /// A player's parameters: the base value from the run-time config, raised or lowered by the
    /// percent of each active effect. A remote copy takes the values its owner sent.
    /// </summary>
    public class PlayerValues
    {
        private readonly List<Effect> effects = new List<Effect>();
        private Dictionary<PlayerParam, float> received;

        public event Action ParametersChanged = delegate { };

        public float GetBase(PlayerParam parameter)
        {
            return RunTimeConfig.Instance.GetBasic(parameter);
        }

        /// <summary>
        /// For example, a base speed of 5 with effects of +10 and +20 gives 6.5.
        /// </summary>
        public float Get(PlayerParam parameter)
        {
            if (received != null && received.TryGetValue(parameter, out var value))
                return value;
            var percent = effects.Where(effect => effect.Parameter == parameter).Sum(effect => effect.Value);
            return GetBase(parameter) * (1f + percent / 100f);
        }

        public void ActivateEffect(Effect effect)
        {
            effects.Add(effect);
            ParametersChanged();
        }

        /// <summary>
        /// Boosters act for one run: their effects end when the race is left.
        /// </summary>
        public void ClearEffects()
        {
            effects.Clear();
            ParametersChanged();
        }

        public Dictionary<int, float> Serialize()
        {
            return Enum.GetValues(typeof(PlayerParam)).Cast<PlayerParam>().Distinct()
                .ToDictionary(parameter => (int) parameter, Get);
        }

        public void SetFromSerialized(Dictionary<int, float> values)
        {
            received = values.ToDictionary(pair => (PlayerParam) pair.Key, pair => pair.Value);
            ParametersChanged();
        }
    }
}
