/*
 * Relays Unity's 2D trigger callbacks on this object as C# events, so other components can react
 * to whatever collider enters, stays in or leaves this body's triggers.
 */
using System;
using UnityEngine;

namespace DeadlyRun.Game.Players {
    public class FullBodyCollision : MonoBehaviour {
        public event Action<Collider2D> OnTriggerEnter;
        public event Action<Collider2D> OnTriggerExit;
        /// <summary>
        /// Starting with an empty handler means the Stay event is never null. No outside code holds
        /// that lambda, so it cannot be removed, and OnTriggerStay2D can call the event without a
        /// check.
        /// </summary>
        public event Action<Collider2D> OnTriggerStay = a => { };

        #region trigger

        private void OnTriggerEnter2D(Collider2D otherCollider) {
            if (OnTriggerEnter != null) {
                OnTriggerEnter(otherCollider);
            }
        }

        private void OnTriggerExit2D(Collider2D otherCollider) {
            if (OnTriggerExit != null) {
                OnTriggerExit(otherCollider);
            }
        }

        private void OnTriggerStay2D(Collider2D otherCollider) {
            OnTriggerStay(otherCollider);
        }

        #endregion
    }
}
