using System;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    /// <summary>
    /// A weapon flying at one player, who sees a warning sign pointing at Position.
    /// </summary>
    public interface ITargetedWeapon : IDamagingWeapon
    {
        Vector3 Position { get; }
        event Action BecameVisible;
        event Action BecameNotDangerous;
    }
}
