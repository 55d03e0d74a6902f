// DOTween stand-in: DOTween, the entry point (To, ToAlpha, Sequence, and the operations by target
// or id), and DOVirtual (DelayedCall, Float). A new tween starts playing with the next frame of
// the engine stand-in.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static T Play<T>(T tween) where T : Tween
        {
            TweenRunner.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Play(new ValueTweener<float>(null, getter, setter, endValue, duration, ValueOps.Floats));

        /// <summary>Tweens a value that starts at startValue and is handed to the setter each frame.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return To(() => value, x =>
            {
                value = x;
                setter(x);
            }, endValue, duration);
        }

        /// <summary>Tweens only the alpha of a colour, the other channels read afresh each frame.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            To(() => getter().a, a =>
            {
                var c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration);

        public static Sequence Sequence() => Play(new Sequence());

        /// <summary>Sends every tween of this target or id to its end; returns how many.</summary>
        public static int Complete(object targetOrId)
        {
            int count = 0;
            foreach (var tween in TweenRunner.Active)
            {
                if (TweenRunner.Matches(tween, targetOrId) && tween.loops >= 0)
                {
                    tween.CompleteTween();
                    count++;
                }
            }
            return count;
        }

        /// <summary>Whether a tween of this target or id is alive (playing or waiting on its delay).</summary>
        public static bool IsTweening(object targetOrId)
        {
            foreach (var tween in TweenRunner.Active)
            {
                if (TweenRunner.Matches(tween, targetOrId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Kills every tween; a test's way to start clean.</summary>
        public static int KillAll()
        {
            int count = 0;
            foreach (var tween in TweenRunner.Active)
            {
                tween.KillTween(false);
                count++;
            }
            TweenRunner.Clear();
            return count;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (each loop, with SetLoops); by default on unscaled time.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Play(new CallbackTween(delay, callback) { ignoreTimeScale = ignoreTimeScale });

        /// <summary>Tweens a float from one value to another, handing each value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            DOTween.To(x => onVirtualUpdate(x), from, to, duration);
    }
}
