/*
 * A single lego piece drops to a ground point and then reports players stepping on or off it. Init
 * resizes the parent's box collider to a randomly picked sprite and tweens the piece to its
 * landing point at a fixed speed. Enter events fire only after that landing, while exit events are
 * always forwarded, so the owning weapon decides what leaving means.
 */
using System;
using DeadlyRun.Game.Players;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    public class LegoPart : MonoBehaviour
    {
        public event Action<PlayerController> OnTriggerEnter = a => { };
        public event Action<PlayerController> OnTriggerExit = a => { };

        private BoxCollider2D cachedCollider;

        [SerializeField, EditorAssigned] GameObject legoParticles;
        [SerializeField, EditorAssigned] System.Collections.Generic.List<Sprite> legoPartSprites;
        [SerializeField, EditorAssigned] Transform parentTransform;
        [SerializeField, EditorAssigned] LegoPartSound sound;

        private bool isOnGround;

        public void Init(Vector3 endPosition, float speed)
        {
            cachedCollider = parentTransform.GetComponent<BoxCollider2D>();
            var rigidbody = parentTransform.GetComponent<Rigidbody2D>();
            var part = GetComponent<SpriteRenderer>();
            // Range with int arguments excludes the upper bound, so every sprite index in the list
            // can be chosen.
            part.sprite = legoPartSprites[UnityEngine.Random.Range(0, legoPartSprites.Count)];
            part.sortingOrder = 1000;
            // The parent's collider is sized to the chosen sprite's bounds, so the trigger area
            // matches the piece that is drawn.
            cachedCollider.size = part.bounds.size;

            // The tween is speed based, so speed is in units per second and not a duration.
            // isOnGround turns true only when the tween completes.
            transform.DOMove(endPosition, speed).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(() => isOnGround = true);

            sound.Play();
        }

        private void OnTriggerEnter2D(Collider2D otherCollider)
        {
            var player = otherCollider.GetComponent<PlayerController>();
            
            if (player != null)
            {
                // A piece still falling ignores players, so it neither slows anyone nor spawns
                // particles.
                if (isOnGround)
                {
                    OnTriggerEnter(player);
                    Instantiate(legoParticles, transform.position, Quaternion.identity);
                    sound.Play();
                }
            }
            
        }

        private void OnTriggerExit2D(Collider2D otherCollider)
        {
            var player = otherCollider.GetComponent<PlayerController>();
            if (player != null)
            {           
                OnTriggerExit(player); 
                
            }
        }
    }
}
