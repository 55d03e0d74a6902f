using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.UI.Components
{
    public class RunButton : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Animator brainAnimator;

        private const string AnimationTrigger1 = "Boost1";
        private const string AnimationTrigger2 = "Boost2";
        private const string AnimationTrigger3 = "Boost3";

        private const string DefaultState = "BrainButtonAnimation";

        private PlayerController player;
        
        private RectTransform rect;

        /// <summary>
        /// Starts true so the Deactivate in Start actually runs and slides the button off.
        /// </summary>
        private bool active = true;

        private bool running;

        [UsedImplicitly]
        public void OnClick()
        {
            // Subscribe must have been called first, otherwise player is null here.
            player.EmptyStomach();
        }

        public void Start()
        {
            rect = GetComponent<RectTransform>();
            // Hidden until the stomach holds something.
            Deactivate();
        }

        public void Subscribe(PlayerController player)
        {
            this.player = player;
            player.Stomach.AbleToEat += StomachOnAbleToEat;
            player.Stomach.UnableToEat += StomachOnUnableToEat;
            player.Stomach.StomachFullnessChanged += OnStomachFullnessChanged;
            
        }

        private void OnStomachFullnessChanged(int count)
        {
            // Zero goes straight to the idle state instead of a trigger, since only counts 1 to 3
            // have triggers.
            if (count == 0)
            {
                brainAnimator.Play(DefaultState);
            }
            else
            {
                SetStateTo(count);
            }

            // While running the button stays hidden even if fullness grows; StomachOnAbleToEat
            // brings it back.
            if (count > 0 && !running)
            {
                Activate();
            }
        }

        private void SetStateTo(int count)
        {
            // Counts above 3 set no trigger and leave the animator as it was.
            switch (count)
            {
                // Each case resets the other two triggers so a stale one cannot fire after the new
                // state.
                case 1:
                    brainAnimator.SetTrigger(AnimationTrigger1);
                    brainAnimator.ResetTrigger(AnimationTrigger2);
                    brainAnimator.ResetTrigger(AnimationTrigger3);
                    break;
                case 2:
                    brainAnimator.ResetTrigger(AnimationTrigger1);
                    brainAnimator.SetTrigger(AnimationTrigger2);
                    brainAnimator.ResetTrigger(AnimationTrigger3);
                    break;
                case 3:
                    brainAnimator.ResetTrigger(AnimationTrigger1);
                    brainAnimator.ResetTrigger(AnimationTrigger2);
                    brainAnimator.SetTrigger(AnimationTrigger3);
                    break;
            }
        }

        private void StomachOnUnableToEat()
        {
            running = true;
            Deactivate();
        }

        private void StomachOnAbleToEat()
        {
            running = false;
            // Showing the button only when something is left to spend.
            if (player.Stomach.Count > 0) //YEAH, it could be that we were hungry a second earlier
            {
                Activate();
            }
        }

        public void Activate()
        {
            // Guard keeps repeat calls from sliding the button another 500 units.
            if (active)
            {
                return;
            }

            active = true;
            // Finishes any running slide first so the new one starts from the resting position,
            // keeping moves exactly ±500.
            transform.DOComplete();
            var tween = transform.DOLocalMoveX(transform.localPosition.x + 500, 0.7f).SetEase(Ease.OutQuart);
            tween.SetUpdate(true); //UI animation, should be unscaled
        }

        public void Deactivate()
        {
            if (!active)
            {
                return;
            }

            active = false;
            transform.DOComplete();
            var tween = transform.DOLocalMoveX(transform.localPosition.x - 500, 0.7f).SetEase(Ease.OutQuart);
            tween.SetUpdate(true); //UI animation, should be unscaled
        }

#if UNITY_EDITOR
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                OnClick();
            }
        }
#endif
    }
}
