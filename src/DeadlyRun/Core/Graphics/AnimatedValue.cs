/*
 * Shows an integer on the attached Text and animates the shown number toward each new target with
 * a DOTween tween whose id is this game object. amount holds the target and curValue the number
 * last drawn. Each change first finishes any running tween, so the next one starts from the
 * previous target, and AnimationComplete fires when a tween ends.
 */
#region

using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace DeadlyRun.Core.Graphics
{
    [RequireComponent(typeof(Text))]
    public class AnimatedValue : MonoBehaviour
    {
        private int amount;
        private int curValue;

        [SerializeField] [Range(0.1f, 5.0f)] private float speed = 1f;

        public event Action AnimationComplete = () => { };

        private Text text;

        public float TimeToAnimate
        {
            get { return speed; }
        }

        public int Value
        {
            get { return amount; }
            set
            {
                // Turns the absolute target into a delta from amount, e.g. amount 10 and Value =
                // 25 gives Add(15).
                var add = value - amount;
                Add(add);
            }
        }

        private void Awake()
        {
            text = gameObject.GetComponent<Text>();
        }

        public void Add(int value)
        {
            if (DOTween.IsTweening(gameObject))
            {
                DOTween.Complete(this.gameObject);
            }

            amount += value;
            DOTween.To(val => OnUpdate(val), curValue, amount, speed)
                .SetEase(Ease.OutCubic)
                .SetId(gameObject).OnComplete(() =>
                {
                    text.text = amount.ToString();
                    AnimationComplete();
                }
            );
        }

        private void OnUpdate(float val)
        {
            curValue = (int) val;
            text.text = curValue.ToString();
        }
    }
}
