/*
 * Describes a booster as its type plus a list of player-parameter effects. Instances come only
 * from the factory, which maps each supported type to one fixed effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;

namespace DeadlyRun.Core.Players.Boosters
{
	public class Booster
	{
		public BoosterType Type { get; private set; }
		public List<Effect> Effects { get; private set; }

		private Booster(BoosterType type, params Effect[] effects)
		{
			Type = type;
			Effects = effects.ToList();
		}

		public virtual IEnumerable<Effect> GetEffects()
		{
			foreach (var effect in Effects)
			{
				yield return effect;
			}
		}
		
		/// <summary>
		/// Each known type yields a booster with exactly one effect. Cooldown is the only negative
		/// one, -20 on weapon cooldown time. Any other value throws.
		/// </summary>
		public static Booster CreateByType(BoosterType type)
		{
			switch (type)
			{
				case BoosterType.Speed:
					return new Booster(type, new Effect(PlayerParam.Speed, 10f));
				case BoosterType.Acceleration:
					return new Booster(type, new Effect(PlayerParam.Acceleration, 10f));
				case BoosterType.Jump:
					return new Booster(type, new Effect(PlayerParam.Jump, 10f));
				case BoosterType.Cooldown:
					return new Booster(type, new Effect(PlayerParam.WeaponCooldownTime, -20f));
				default:
					throw new ArgumentOutOfRangeException("type", type, null);
			}
		}
	}
}
