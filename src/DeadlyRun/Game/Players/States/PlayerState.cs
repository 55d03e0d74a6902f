/*
 * Defines the player's states: each is started with a player, updated, and ended. States can be
 * rebuilt from a byte id through Create. Two states count as equal when they are of the same
 * class, whatever their fields hold.
 */
using System;
using System.Collections.Generic;

namespace DeadlyRun.Game.Players.States
{
    /// <summary>
    /// Base class for all player's states.
    /// </summary>
    public abstract class PlayerState : IEquatable<PlayerState>
    {
        private PlayerController player;
        private static Dictionary<byte, PlayerState> allStates;

        public abstract StateType StateType { get; }

        /// <summary>
        /// Reads the player stored by StartState, so it is only valid after the state has started.
        /// </summary>
        public virtual float HorizontalSpeed => player.CurrentHorizontalSpeed;

        public bool Equals(PlayerState other)
        {
            // Compares classes only, so two JumpStates with different forces are equal.
            return other.GetType() == GetType();
        }

        public virtual void Update(PlayerController player)
        {
            
        }

        public virtual void StartState(PlayerController player)
        {
            this.player = player;
        }

        public virtual bool EndState(PlayerController player)
        {
            return true;
        }

        public static PlayerState GetStateById(byte id)
        {
            // Casts the byte to StateType and builds a fresh state; an id with no matching case
            // throws.
            return Create((StateType) id);
        }

        public static PlayerState Create(StateType type)
        {
            // Every state comes with default settings. A JumpState made here has zero sideways
            // force, allows a double jump and keeps applying force.
            switch (type)
            {
                case StateType.IdleState:
                    return new IdleState();
                case StateType.RunState:
                    return new RunState();
                case StateType.JumpState:
                    return new JumpState();
                case StateType.FallState:
                    return new FallState();
                case StateType.PrepareState:
                    return new PrepareState();
                case StateType.FinishState:
                    return new FinishState();
                case StateType.HangState:
                    return new HangState();
                case StateType.Disabled:
                    return new DisabledState();
                case StateType.DanceState:
                    return new DanceState();
                default:
                    throw new Exception("No such id of state.");
            }
        }

        public static PlayerState Jump(float forceX, bool canDouble = true, bool oneTimeImpulse = false)
        {
            return new JumpState(forceX, canDouble, oneTimeImpulse);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((PlayerState) obj);
        }

        public override int GetHashCode()
        {
            // Hashing by type keeps equal states, which share a class, on the same hash.
            return GetType().GetHashCode();
        }

        public static bool operator ==(PlayerState left, PlayerState right)
        {
            // object.Equals handles null on either side before calling the virtual Equals.
            return object.Equals(left, right);
        }

        public static bool operator !=(PlayerState left, PlayerState right)
        {
            return !object.Equals(left, right);
        }
    }
}
