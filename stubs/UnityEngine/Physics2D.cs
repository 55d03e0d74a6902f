// Engine stand-in: UnityEngine.Physics2D. Colliders are axis-aligned boxes (their bounds, z left
// out). Queries (Raycast, BoxCast, OverlapCircleAll, OverlapPoint) test the live, enabled
// colliders. Step, called by EngineHost once a frame after FixedUpdate, moves the non-kinematic
// bodies under gravity and then sends the contact messages: OnTriggerEnter2D/Stay2D/Exit2D when
// either collider of an overlapping pair is a trigger, else OnCollisionEnter2D/Stay2D/Exit2D, to
// every MonoBehaviour on each collider's object and on the object of its Rigidbody2D. Colliders of
// one object or one body never touch each other, nor do pairs given to IgnoreCollision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        // Pairs that overlapped at the last step, and whether they met as triggers.
        private static readonly Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static float minPenetrationForPenalty { get; set; } = 0.01f;

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => IgnoreCollision(collider1, collider2, true);

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            var key = Key(collider1, collider2);
            if (ignore)
            {
                ignored.Add(key);
                touching.Remove(key);
            }
            else
            {
                ignored.Remove(key);
            }
        }

        private static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) =>
            a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        // ----- queries -----

        private static List<Collider2D> LiveColliders() =>
            EngineHost.SceneObjects()
                .Where(go => go.IsLive)
                .SelectMany(go => go.GetComponents<Collider2D>())
                .Where(c => c.enabled && Object.IsAlive(c))
                .ToList();

        private static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            Raycast(origin, direction, distance, DefaultRaycastLayers);

        /// <summary>The nearest collider along the ray; a ray that starts inside one hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, Vector2.zero, direction, distance, layerMask);

        /// <summary>A box of the given size (angle left out) swept along direction; the nearest collider it meets.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, size * 0.5f, direction, distance, layerMask);

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance) =>
            BoxCast(origin, size, angle, direction, distance, DefaultRaycastLayers);

        private static RaycastHit2D Cast(Vector2 origin, Vector2 halfSize, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            foreach (var c in LiveColliders().Where(c => InMask(c, layerMask)))
            {
                var b = c.bounds;
                // Growing the box by the cast's half size turns the box sweep into a ray test.
                var min = new Vector2(b.min.x - halfSize.x, b.min.y - halfSize.y);
                var max = new Vector2(b.max.x + halfSize.x, b.max.y + halfSize.y);
                if (RayBox(origin, dir, min, max, out float t, out var normal) && t <= distance && t < bestDistance)
                {
                    bestDistance = t;
                    var centre = origin + dir * t;
                    var point = new Vector2(Mathf.Clamp(centre.x, b.min.x, b.max.x), Mathf.Clamp(centre.y, b.min.y, b.max.y));
                    best = new RaycastHit2D { collider = c, point = point, normal = normal, distance = t };
                }
            }
            return best;
        }

        /// <summary>Slab test of a ray against a box: the entry distance and the normal of the face entered.</summary>
        private static bool RayBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -dir;
            if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
            {
                return true;
            }
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                var faceNormal = axis == 0 ? new Vector2(-Math.Sign(d), 0f) : new Vector2(0f, -Math.Sign(d));
                if (Math.Min(t1, t2) > tEnter)
                {
                    tEnter = Math.Min(t1, t2);
                    normal = faceNormal;
                }
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            t = tEnter;
            return tEnter <= tExit && tEnter >= 0f;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);

        /// <summary>Every collider whose box comes within radius of point.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            LiveColliders()
                .Where(c => InMask(c, layerMask))
                .Where(c =>
                {
                    var b = c.bounds;
                    var closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                    return (closest - point).sqrMagnitude <= radius * radius;
                })
                .ToArray();

        public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);

        /// <summary>The first collider whose box holds point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            LiveColliders().FirstOrDefault(c => InMask(c, layerMask) && Contains2D(c.bounds, point));

        private static bool Contains2D(Bounds b, Vector2 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

        private static bool Overlap2D(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

        // ----- the step -----

        internal static void Step()
        {
            // Bodies here move with the frame's delta time, under gravity and their own velocity
            // only. angularVelocity is never applied, and overlapping bodies are not pushed apart.
            // Unity instead steps with Time.fixedDeltaTime and resolves contacts.
            float dt = Time.deltaTime;
            foreach (var body in EngineHost.SceneObjects().Where(go => go.IsLive).SelectMany(go => go.GetComponents<Rigidbody2D>()).ToList())
            {
                // A kinematic body stays where it is here. In Unity a kinematic Rigidbody2D still
                // moves by its velocity, just without gravity or forces.
                if (body.simulated && !body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * dt;
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
            }

            ignored.RemoveWhere(p => !Object.IsAlive(p.Item1) || !Object.IsAlive(p.Item2));
            var colliders = LiveColliders();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            // Every overlapping pair gets messages here, even when neither collider has a
            // Rigidbody2D or both bodies are kinematic. Unity reports contacts only when at least
            // one side has a body. By default it also sends no collision messages between a
            // kinematic body and a static collider or another kinematic body.
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap2D(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    var bodyA = a.attachedRigidbody;
                    if (bodyA != null && bodyA == b.attachedRigidbody)
                    {
                        continue;
                    }
                    var key = Key(a, b);
                    if (!ignored.Contains(key))
                    {
                        now[key] = a.isTrigger || b.isTrigger;
                    }
                }
            }

            foreach (var pair in now)
            {
                if (ignored.Contains(pair.Key))
                {
                    continue;
                }
                bool entered = !touching.ContainsKey(pair.Key);
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, entered ? "Enter" : "Stay");
            }
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList())
            {
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            }
            touching.Clear();
            foreach (var pair in now.Where(p => !ignored.Contains(p.Key)))
            {
                touching[pair.Key] = pair.Value;
            }
        }

        private static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            SendTo(a, b, trigger, phase);
            SendTo(b, a, trigger, phase);
        }

        /// <summary>Tells the scripts of self's object, and of its body's object, about other.</summary>
        private static void SendTo(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (!Object.IsAlive(self) || !Object.IsAlive(self.gameObject) || !Object.IsAlive(other))
            {
                return;
            }
            object argument = trigger ? other : Contact(self, other);
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (var go in targets)
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    if (Object.IsAlive(behaviour))
                    {
                        EngineHost.Call(behaviour, message, argument);
                    }
                }
            }
        }

        /// <summary>The contact as self sees it: one point in the middle of the overlap, its normal pointing from other to self.</summary>
        private static Collision2D Contact(Collider2D self, Collider2D other)
        {
            Bounds a = self.bounds, b = other.bounds;
            float minX = Math.Max(a.min.x, b.min.x), maxX = Math.Min(a.max.x, b.max.x);
            float minY = Math.Max(a.min.y, b.min.y), maxY = Math.Min(a.max.y, b.max.y);
            var point = new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f);
            var normal = maxX - minX < maxY - minY
                ? new Vector2(a.center.x >= b.center.x ? 1f : -1f, 0f)
                : new Vector2(0f, a.center.y >= b.center.y ? 1f : -1f);
            return new Collision2D
            {
                collider = other,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal } }
            };
        }
    }
}
