// Engine stand-in: the 2D physics components (Rigidbody2D, Collider2D, BoxCollider2D), the 3D
// Collider that one script reads bounds from, and the values that physics hands to scripts
// (Collision2D, ContactPoint2D, RaycastHit2D). Physics2D.Step moves the bodies and sends the
// contact messages.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float angularVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public float mass { get; set; } = 1f;

        public bool isKinematic { get; set; }

        public bool simulated { get; set; } = true;

        /// <summary>Force is applied over one physics step; Impulse changes the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic || mass <= 0f)
            {
                return;
            }
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        /// <summary>As AddForce; the turn that an off-centre push gives is left out.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        /// <summary>The body this collider moves with: on its own object or a parent.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The collider's size before the transform's scale.</summary>
        protected virtual Vector2 LocalSize => Vector2.zero;

        /// <summary>An axis-aligned box at the transform's position plus the scaled offset; flat in z.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var p = transform.position;
                var size = LocalSize;
                var center = new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        protected override Vector2 LocalSize => size;
    }

    /// <summary>The 3D collider: a unit box at the transform, scaled by it.</summary>
    public class Collider : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }

        public Vector2 normal { get; internal set; }
    }

    /// <summary>A contact as one side sees it: collider is the other side.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public Rigidbody2D rigidbody => collider.attachedRigidbody;

        public GameObject gameObject => collider.gameObject;

        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public Vector2 normal { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
