// DOTween stand-in: the runner that plays the top-level tweens. It listens to the engine
// stand-in's EngineHost.FrameTick (raised once a frame after the coroutines) and moves each
// tween's clock by Time.deltaTime (Time.unscaledDeltaTime for tweens on unscaled time) times the
// tween's own timeScale. A tween whose target is a destroyed engine object is dropped silently.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int lastFrame;

        internal static IEnumerable<Tween> Active => tweens.FindAll(t => t.active);

        internal static void Add(Tween tween)
        {
            if (Time.frameCount < lastFrame)
            {
                // The engine was reset since the last frame: the old tweens belong to the old run.
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
            tweens.Add(tween);
            // Subscribed again each time, since a reset of the engine clears its listeners.
            EngineHost.FrameTick -= Tick;
            EngineHost.FrameTick += Tick;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        internal static void Clear() => tweens.Clear();

        private static void Tick()
        {
            lastFrame = Time.frameCount;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                if (tween.HasDestroyedTarget())
                {
                    tween.active = false;
                    tweens.Remove(tween);
                    continue;
                }
                float step = tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                tween.Goto(tween.elapsed + step * tween.timeScale);
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>Whether the tween was made for this target or carries this id.</summary>
        internal static bool Matches(Tween tween, object targetOrId) =>
            targetOrId != null && (ReferenceEquals(tween.target, targetOrId) || Equals(tween.id, targetOrId));
    }
}
