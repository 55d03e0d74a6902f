// DOTween stand-in: the DO... tweens on the colour of UI and sprite objects (UnityEngine.UI.Text
// and Image, SpriteRenderer). The tween's target is the object the method was called on.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Text target, Color endValue, float duration) =>
            DOTween.Play(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, ValueOps.Colors));

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            DOTween.Play(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, ValueOps.Colors));

        /// <summary>Tweens only the alpha of the sprite's colour.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var tween = DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration);
            tween.target = target;
            return tween;
        }
    }
}
