/*
 * Displays one reward and flies it to a scene object tagged with the reward type's name. Init
 * places the reward's view under viewParent and shows the amount plate only when the reward has an
 * amount. Init must run before Animate, which reads the stored reward.
 */
using DG.Tweening;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class RewardItem : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private GameObject viewParent;
        [SerializeField, EditorAssigned] private GameObject plate;
        [SerializeField, EditorAssigned] private Text amountText;

        [SerializeField, EditorAssigned] private float animationDuration;
        [SerializeField, EditorAssigned] private float scale;

        [SerializeField, EditorAssigned] private AnimationCurve moveCurve;
        [SerializeField, EditorAssigned] private AnimationCurve scaleCurve;
        [SerializeField, EditorAssigned] private AnimationCurve fadeCurve;

        private Reward reward;

        private const int Particles = 1;

        public void Init(Reward reward)
        {
            this.reward = reward;

            if (reward.HasAmount)
            {
                plate.SetActive(true);
                amountText.text = reward.Amount.ToString();
            }
            
            var view = reward.View;
            view.transform.SetParent(viewParent.transform, false);
        }

        /// <summary>
        /// Returns 0 without animating when no object carries the tag. Otherwise the move starts
        /// after delay, the scale-up starts at once, and a 0.3 s shrink to zero begins when the
        /// move ends. The returned value is animationDuration alone and excludes both delay and the
        /// shrink.
        /// </summary>
        public float Animate(float delay)
        {
            var type = reward.Type;
            var goal = GameObject.FindGameObjectWithTag(type.ToString());
            if (goal == null)
            {
                Debug.Log("no goal for reward!");
                return 0;
            }

            var goalPos = goal.transform.position;
            viewParent.transform.DOMove(goalPos, animationDuration).OnComplete(() => viewParent.gameObject.SetActive(false)).SetDelay(delay)
                .SetEase(moveCurve);
            viewParent.transform.DOScale(new Vector3(scale, scale), animationDuration).SetEase(scaleCurve);
            viewParent.transform.DOScale(Vector3.zero, 0.3f).SetDelay(animationDuration + delay).SetEase(Ease.InBack);
            return animationDuration;
        }

        private void Fade(Text txt)
        {
            txt.DOColor(new Color(0,0,0,0), animationDuration / 2);
        }
    }
}
