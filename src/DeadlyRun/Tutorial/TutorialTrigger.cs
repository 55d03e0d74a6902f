/*
 * Base for tutorial trigger zones. When the local player's collider enters, it records the entry
 * point and asks the subclass to start its step. While started, Update slows time more the further
 * the player moves from that point. End stops this and eases time back to normal.
 */
using System;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.Tutorial
{
    [RequireComponent(typeof(BoxCollider2D))]
    public abstract class TutorialTrigger : MonoBehaviour
    {
        private Vector3 startPosition;
        private bool started;
        private PlayerController player;
        public bool Ended { get; private set; }
        /// <summary>
        /// Distance in world units at which time reaches its slowest value.
        /// </summary>
        private float maxDistance = 4f;
        
        public void OnTriggerEnter2D(Collider2D collision)
        {
            var p = collision.gameObject.GetComponent<PlayerController>();
            // Only the local player starts the step; a later entry sets a new start point and
            // calls StartTutorial again.
            if (p != null && p.IsControlledByLocalPlayer)
            {
                player = p;
                startPosition = player.transform.position;
                started = true;
                StartTutorial();
            }
        }

        protected abstract void StartTutorial();
        
        private void Update()
        {
            if (!started) return;
            try
            {
                var diff = (startPosition - player.transform.position).magnitude;
                var ratio = Mathf.InverseLerp(0, maxDistance, diff);
                ratio = Mathf.Clamp01(ratio);
                // 0.000001 raised to a power between 0 and 1 gives 1 at the entry point and 1e-6
                // at maxDistance. For example, at 2 units the ratio is 0.5 and time runs at 0.001.
                Time.timeScale = Mathf.Pow(0.000001f, ratio);
            }
            catch (Exception exp)
            {
                Debug.LogException(exp);
            }
        }

        public void End()
        {
            started = false;
            Ended = true;
            // Brings time scale back to 1 over 0.3 seconds of real time instead of at once.
            DOVirtual.Float(Time.timeScale, 1, 0.3f, value => Time.timeScale = value).SetEase(Ease.Linear).SetUpdate(true);
        }
    }
}
