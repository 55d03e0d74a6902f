// DOTween stand-in: the kinds of tween the game makes. ValueTweener moves one value (float,
// Vector2, Vector3 or Color) from its start to its end; CallbackTween only waits (DelayedCall);
// OffsetTweener shakes or punches a value around its start and ends back on it; RotateByTweener
// turns a transform by an angle about its own axes; PathTweener moves a transform along waypoints.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>The arithmetic a ValueTweener needs for its value type.</summary>
    internal sealed class ValueOps<T>
    {
        public Func<T, T, float, T> Lerp;
        public Func<T, T, T> Add;
        public Func<T, T, float> Distance;
        public Func<T, T> Snap;
    }

    internal static class ValueOps
    {
        public static readonly ValueOps<float> Floats = new ValueOps<float>
        {
            Lerp = (a, b, s) => a + (b - a) * s,
            Add = (a, b) => a + b,
            Distance = (a, b) => Math.Abs(b - a),
            Snap = a => (float)Math.Round(a)
        };

        public static readonly ValueOps<Vector2> Vector2s = new ValueOps<Vector2>
        {
            Lerp = (a, b, s) => a + (b - a) * s,
            Add = (a, b) => a + b,
            Distance = (a, b) => (b - a).magnitude,
            Snap = a => new Vector2((float)Math.Round(a.x), (float)Math.Round(a.y))
        };

        public static readonly ValueOps<Vector3> Vector3s = new ValueOps<Vector3>
        {
            Lerp = (a, b, s) => a + (b - a) * s,
            Add = (a, b) => a + b,
            Distance = (a, b) => (b - a).magnitude,
            Snap = a => new Vector3((float)Math.Round(a.x), (float)Math.Round(a.y), (float)Math.Round(a.z))
        };

        public static readonly ValueOps<Color> Colors = new ValueOps<Color>
        {
            Lerp = (a, b, s) => new Color(a.r + (b.r - a.r) * s, a.g + (b.g - a.g) * s, a.b + (b.b - a.b) * s, a.a + (b.a - a.a) * s),
            Add = (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
            Distance = (a, b) => Math.Max(Math.Max(Math.Abs(b.r - a.r), Math.Abs(b.g - a.g)), Math.Max(Math.Abs(b.b - a.b), Math.Abs(b.a - a.a))),
            Snap = a => a
        };
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly ValueOps<T> ops;
        private readonly bool snapping;
        private T fromOrigin;
        private T startValue;
        private T finalValue;

        public ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, ValueOps<T> ops, bool snapping = false)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.ops = ops;
            this.snapping = snapping;
        }

        internal override void MakeFrom()
        {
            if (started || isFrom)
            {
                ApplyFromValue();
                return;
            }
            isFrom = true;
            fromOrigin = getter();
            ApplyFromValue();
        }

        /// <summary>A From tween shows its from value at once; called again if SetRelative follows From.</summary>
        internal void ApplyFromValue()
        {
            if (isFrom && !started)
            {
                setter(isRelative ? ops.Add(fromOrigin, endValue) : endValue);
            }
        }

        internal override void Startup()
        {
            if (isFrom)
            {
                finalValue = fromOrigin;
                startValue = isRelative ? ops.Add(fromOrigin, endValue) : endValue;
            }
            else
            {
                startValue = getter();
                finalValue = isRelative ? ops.Add(startValue, endValue) : endValue;
            }
            if (isSpeedBased)
            {
                // The duration given was a speed in units per second.
                duration = duration > 0f ? ops.Distance(startValue, finalValue) / duration : 0f;
            }
        }

        internal override void Apply(float share)
        {
            var value = ops.Lerp(startValue, finalValue, share);
            setter(snapping ? ops.Snap(value) : value);
        }
    }

    /// <summary>Waits its duration; each loop end raises the step callback (the DelayedCall's callback).</summary>
    internal sealed class CallbackTween : Tween
    {
        public CallbackTween(float delay, TweenCallback callback)
        {
            duration = delay;
            ease = Ease.Linear;
            onStepComplete = callback;
        }

        internal override void Render(float progress, int loop)
        {
        }
    }

    /// <summary>Adds an offset that dies out to a value read at the start; the offset is zero at the end.</summary>
    internal sealed class OffsetTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Func<float, Vector3> offsetAt;
        private Vector3 startValue;

        public OffsetTweener(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Func<float, Vector3> offsetAt)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.offsetAt = offsetAt;
        }

        internal override void Startup() => startValue = getter();

        internal override void Apply(float share)
        {
            float s = Mathf.Clamp01(share);
            setter(s >= 1f ? startValue : startValue + offsetAt(s));
        }

        /// <summary>A punch: swings along the punch vector, vibrato times, shrinking to nothing.</summary>
        public static Func<float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity) => s =>
        {
            float wave = (float)Math.Sin(s * Math.PI * (2 * Math.Max(vibrato, 1) + 1) / 2);
            if (wave < 0f)
            {
                wave *= Mathf.Clamp01(elasticity);
            }
            return punch * (wave * (1f - s));
        };

        /// <summary>A shake: a fresh random offset within strength each of the vibrato steps per second, shrinking to nothing.</summary>
        public static Func<float, Vector3> Shake(Vector3 strength, int vibrato, float duration)
        {
            var random = new System.Random();
            int steps = Math.Max(1, (int)Math.Round(vibrato * duration));
            int currentStep = -1;
            var direction = Vector3.zero;
            return s =>
            {
                int step = Math.Min((int)(s * steps), steps - 1);
                if (step != currentStep)
                {
                    currentStep = step;
                    direction = new Vector3(Signed(random), Signed(random), Signed(random));
                }
                var offset = new Vector3(strength.x * direction.x, strength.y * direction.y, strength.z * direction.z);
                return offset * (1f - s);
            };
        }

        private static float Signed(System.Random random) => (float)(random.NextDouble() * 2 - 1);
    }

    /// <summary>Turns a transform by an angle about its local axes; a blendable one adds only its own change each frame.</summary>
    internal sealed class RotateByTweener : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3 by;
        private readonly bool blendable;
        private Quaternion startRotation;
        private float lastShare;

        public RotateByTweener(Transform transform, Vector3 by, float duration, bool blendable)
        {
            target = transform;
            this.transform = transform;
            this.by = by;
            this.duration = duration;
            this.blendable = blendable;
        }

        internal override void Startup()
        {
            startRotation = transform.localRotation;
            lastShare = 0f;
        }

        internal override void Apply(float share)
        {
            if (blendable)
            {
                transform.localRotation = transform.localRotation * Quaternion.Euler(by * (share - lastShare));
                lastShare = share;
            }
            else
            {
                transform.localRotation = startRotation * Quaternion.Euler(by * share);
            }
        }
    }

    /// <summary>
    /// Moves a transform along a Catmull-Rom curve through its position and the waypoints, at an
    /// even pace along the curve (sampled into short straight pieces). With SetLookAt its x axis
    /// turns, about z, along the direction of travel (the side-scroller view).
    /// </summary>
    internal sealed class PathTweener : Tweener
    {
        private const int SamplesPerSegment = 10;

        private readonly Transform transform;
        private readonly Vector3[] waypoints;
        private Vector3[] points;
        private float[] lengths;
        internal bool lookAt;

        public PathTweener(Transform transform, Vector3[] waypoints, float duration)
        {
            target = transform;
            this.transform = transform;
            this.waypoints = (Vector3[])waypoints.Clone();
            this.duration = duration;
        }

        internal override void Startup()
        {
            var nodes = new Vector3[waypoints.Length + 1];
            nodes[0] = transform.position;
            Array.Copy(waypoints, 0, nodes, 1, waypoints.Length);
            int segments = nodes.Length - 1;
            points = new Vector3[segments * SamplesPerSegment + 1];
            points[0] = nodes[0];
            for (int i = 0; i < segments; i++)
            {
                var p0 = nodes[Math.Max(i - 1, 0)];
                var p1 = nodes[i];
                var p2 = nodes[i + 1];
                var p3 = nodes[Math.Min(i + 2, nodes.Length - 1)];
                for (int k = 1; k <= SamplesPerSegment; k++)
                {
                    points[i * SamplesPerSegment + k] = CatmullRom(p0, p1, p2, p3, (float)k / SamplesPerSegment);
                }
            }
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
            {
                lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
            }
            if (isSpeedBased)
            {
                duration = duration > 0f ? lengths[lengths.Length - 1] / duration : 0f;
            }
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private Vector3 PointAt(float share)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0f || share <= 0f)
            {
                return share <= 0f ? points[0] : points[points.Length - 1];
            }
            float distance = Mathf.Clamp01(share) * total;
            int i = 1;
            while (i < lengths.Length - 1 && lengths[i] < distance)
            {
                i++;
            }
            float piece = lengths[i] - lengths[i - 1];
            float s = piece > 0f ? (distance - lengths[i - 1]) / piece : 1f;
            return points[i - 1] + (points[i] - points[i - 1]) * s;
        }

        internal override void Apply(float share)
        {
            var position = PointAt(share);
            transform.position = position;
            if (lookAt)
            {
                // The look-ahead point is always 1% further along the path in this stub, and the
                // lookAhead value passed to SetLookAt is ignored; DOTween instead uses that value
                // as the share of the path to look ahead.
                var ahead = PointAt(share + 0.01f) - position;
                if (ahead.sqrMagnitude < 1e-10f)
                {
                    ahead = position - PointAt(share - 0.01f);
                }
                if (ahead.sqrMagnitude > 1e-10f)
                {
                    transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(ahead.y, ahead.x) * Mathf.Rad2Deg);
                }
            }
        }
    }
}
