/*
 * A row in the hit list that shows one HitEvent and fades through its CanvasGroup with DOTween.
 * Init copies the event's two texts and its icon into the serialized widgets. FadeIn and FadeOut
 * then tween the group's alpha. When its tween completes, FadeOut destroys the row's GameObject.
 */
namespace DeadlyRun.UI.Game.Hitlist
{
    using DG.Tweening;
    using DG.Tweening.Core;
    using DeadlyRun.UI.Game.Hitlist.HitEvents;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// RequireComponent keeps a CanvasGroup on this object, which is the kind of component the
    /// fades drive through cg.
    /// </summary>
    [RequireComponent(typeof (CanvasGroup))]
    public class HitRecord : Photon.MonoBehaviour
    {
        [UsedImplicitly]
        public void Start()
        {
        }
        [SerializeField]
        [EditorAssigned]
        private Text leftText;

        [SerializeField]
        [EditorAssigned]
        private Image icon;
        
        [SerializeField]
        [EditorAssigned]
        private Text rightText;

        [SerializeField]
        [EditorAssigned]
        private CanvasGroup cg;

        public void Init(HitEvent hit)
        {
            leftText.text = hit.LeftText;
            rightText.text = hit.RightText;
            icon.sprite = hit.Icon;
        }

        public void FadeIn(float duration)
        {
            // Alpha starts at 0, so the tween always runs the full range up to 1, even if the row
            // was already visible.
            cg.alpha = 0;
            DOTween.To(() => cg.alpha, value =>
            {
                cg.alpha = value;
            }, 1, duration);
        }

        /// <summary>
        /// Snaps alpha to 1 first so the fade always runs the full range from opaque to
        /// transparent; the record is destroyed at its end.
        /// </summary>
        public void FadeOut(float duration)
        {
            cg.alpha = 1;
            DOTween.To(() => cg.alpha, value =>
            {
                cg.alpha = value;
            }, 0, duration).OnComplete(() => Destroy(gameObject));
        }
    }
}
