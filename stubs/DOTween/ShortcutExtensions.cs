// DOTween stand-in: ShortcutExtensions, the DO... tweens on engine objects (Transform,
// RectTransform) and the DOComplete/DOKill of every tween made for a component. The tween's target
// is the object the method was called on.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Play(new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, ValueOps.Vector3s, snapping));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Play(new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, ValueOps.Vector3s, snapping));

        /// <summary>Moves only the local x, leaving y and z free.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Play(new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, ValueOps.Floats, snapping));

        /// <summary>Moves only the local y, leaving x and z free.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Play(new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, ValueOps.Floats, snapping));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Play(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, ValueOps.Vector3s));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// FastBeyond360 turns the world rotation's Euler angles straight to the end angles, whole
        /// turns included; LocalAxisAdd turns by the end angles about the local axes.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                return DOTween.Play(new RotateByTweener(target, endValue, duration, false));
            }
            return DOTween.Play(new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, ValueOps.Vector3s));
        }

        /// <summary>Turns by the angles about the local axes, adding only its own change so other tweens of the rotation still show.</summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode) =>
            DOTween.Play(new RotateByTweener(target, byValue, duration, true));

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            DOTween.Play(new OffsetTweener(target, () => target.localScale, v => target.localScale = v, duration,
                OffsetTweener.Punch(punch, vibrato, elasticity)));

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            DOTween.Play(new OffsetTweener(target, () => target.localPosition, v => target.localPosition = v, duration,
                OffsetTweener.Punch(punch, vibrato, elasticity)));

        /// <summary>Shakes the local position in x and y by up to strength.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10) =>
            DOTween.Play(new OffsetTweener(target, () => target.localPosition, v => target.localPosition = v, duration,
                OffsetTweener.Shake(new Vector3(strength, strength, 0f), vibrato, duration)));

        /// <summary>Shakes the Euler angles by up to strength on each axis; randomness is not modelled.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness) =>
            DOTween.Play(new OffsetTweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration,
                OffsetTweener.Shake(strength, vibrato, duration)));

        /// <summary>Moves along a curve from the current position through the waypoints.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode) =>
            DOTween.Play(new PathTweener(target, path, duration));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.Play(new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, ValueOps.Vector2s, snapping));

        /// <summary>Sends every tween made for this object to its end, OnComplete included; returns how many.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target);

        /// <summary>Kills every tween made for this object (completing it first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (var tween in TweenRunner.Active)
            {
                if (TweenRunner.Matches(tween, target))
                {
                    tween.KillTween(complete);
                    count++;
                }
            }
            return count;
        }
    }
}
