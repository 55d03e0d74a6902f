using UnityEngine;

namespace DeadlyRun.Game.Players.Modifiers
{
    /// <summary>
    /// An effect that a level item or a weapon puts on a player while it lasts. PlayerController
    /// calls Apply when it is put on, ApplyUpdate every frame and Remove when it is taken off.
    /// </summary>
    public class Modifier : MonoBehaviour
    {
        public virtual void Apply(PlayerController player)
        {
        }

        public virtual void ApplyUpdate(PlayerController player)
        {
        }

        public virtual void Remove(PlayerController player)
        {
        }
    }
}
