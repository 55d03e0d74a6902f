// DOTween stand-in: Tween, the base of every tween, sequence and delayed call. A tween keeps its
// own clock (delay first, then its loops); the runner (TweenRunner) moves the clock of each
// top-level tween every frame and a Sequence moves the clocks of its parts. Goto(time) renders the
// tween at that point of its clock: the start values are read when the delay is over, each loop
// end raises the step callback and the last one OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Tolerance on time comparisons, so summed frame steps reach their targets.</summary>
        internal const float Epsilon = 1e-4f;

        /// <summary>This tween's own speed factor.</summary>
        public float timeScale = 1f;

        internal object target;
        internal object id;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool isRelative;
        internal bool isSpeedBased;
        internal bool ignoreTimeScale;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal Sequence parent;

        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        private int stepsDone;

        /// <summary>The whole length of the clock: delay plus every loop; infinite with endless loops.</summary>
        internal float Span => loops < 0 ? float.PositiveInfinity : delay + duration * Math.Max(loops, 1);

        /// <summary>Reads the start values when the delay is over.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Shows the tween at a point of one loop: progress 0..1 (already turned for a Yoyo back leg).</summary>
        internal abstract void Render(float progress, int loop);

        internal virtual bool HasDestroyedTarget() => target is UnityEngine.Object o && o == null;

        internal void Goto(float time)
        {
            if (!active || completed)
            {
                return;
            }
            elapsed = time;
            if (time < delay - Epsilon)
            {
                return;
            }
            int lastLoop = loops < 0 ? int.MaxValue : Math.Max(loops, 1) - 1;
            bool done;
            int loop;
            float progress;
            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                float t = Math.Max(0f, time - delay);
                done = duration <= 0f || loops >= 0 && t >= duration * (lastLoop + 1) - Epsilon;
                if (done)
                {
                    // A tween of no length ends at once, even with endless loops.
                    loop = loops < 0 ? 0 : lastLoop;
                    progress = 1f;
                }
                else
                {
                    loop = Math.Min((int)((t + Epsilon) / duration), lastLoop);
                    progress = Mathf.Clamp01((t - loop * duration) / duration);
                }
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    progress = 1f - progress;
                }
                while (stepsDone < loop && active)
                {
                    stepsDone++;
                    Call(onStepComplete);
                }
                if (!active)
                {
                    return;
                }
                Render(progress, loop);
            }
            catch (Exception e)
            {
                // A getter or setter that fails (its object gone, say) ends the tween.
                Debug.LogException(e);
                active = false;
                TweenRunner.Remove(this);
                return;
            }
            if (done && active)
            {
                completed = true;
                Call(onStepComplete);
                Call(onComplete);
                if (parent == null)
                {
                    active = false;
                    TweenRunner.Remove(this);
                }
            }
        }

        /// <summary>Back to the start of the clock, start values kept, for a sequence that loops.</summary>
        internal virtual void Rewind()
        {
            completed = false;
            stepsDone = 0;
            elapsed = 0f;
        }

        /// <summary>Jumps to the end; a tween with endless loops has no end and is left as it is.</summary>
        internal void CompleteTween()
        {
            if (!active || completed || loops < 0)
            {
                return;
            }
            if (!started)
            {
                Goto(delay);
            }
            Goto(Span);
        }

        internal void KillTween(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                CompleteTween();
            }
            active = false;
            TweenRunner.Remove(this);
        }

        internal float Eased(float progress) => easeCurve != null ? easeCurve.Evaluate(progress) : Easing.Evaluate(ease, progress);

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>A tween that drives values toward an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        /// <summary>Turns the tween into a From tween: the target jumps to the given value at once.</summary>
        internal virtual void MakeFrom()
        {
        }

        internal override void Render(float progress, int loop)
        {
            float eased = Eased(progress);
            Apply(loopType == LoopType.Incremental ? eased + loop : eased);
        }

        /// <summary>Sets the value at this share of the way from start to end (above 1 on later Incremental loops).</summary>
        internal abstract void Apply(float share);
    }

    /// <summary>A timeline of tweens, intervals and callbacks, each placed at a time.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
        private int renderedLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null)
            {
                return this;
            }
            TweenRunner.Remove(t);
            t.parent = this;
            items.Add(new Item { At = atPosition, Tween = t });
            duration = Math.Max(duration, atPosition + (t.loops < 0 ? 0f : t.Span));
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { At = duration, Callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Render(float progress, int loop)
        {
            if (loop != renderedLoop)
            {
                renderedLoop = loop;
                foreach (var item in items)
                {
                    item.Fired = false;
                    item.Tween?.Rewind();
                }
            }
            float time = Eased(progress) * duration;
            foreach (var item in items.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (time < item.At - Epsilon)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    if (!item.Fired)
                    {
                        item.Fired = true;
                        Call(item.Callback);
                    }
                }
                else
                {
                    item.Tween.Goto(Math.Max(0f, time - item.At));
                }
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            renderedLoop = 0;
            foreach (var item in items)
            {
                item.Fired = false;
                item.Tween?.Rewind();
            }
        }

        internal override bool HasDestroyedTarget()
        {
            foreach (var item in items)
            {
                if (item.Tween != null && item.Tween.active && item.Tween.HasDestroyedTarget())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
