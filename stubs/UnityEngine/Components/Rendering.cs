// Engine stand-in: UnityEngine rendering parts (Renderer, SpriteRenderer, Material, Shader,
// SortingLayer, GL, Gizmos). Nothing is drawn: renderers and materials only hold their values,
// and the immediate-mode drawing calls do nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material materialValue;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public Material material
        {
            get => materialValue ??= new Material(Shader.Find("Sprites/Default"));
            set => materialValue = value;
        }

        /// <summary>The size the drawn thing covers before the transform's scale.</summary>
        protected virtual Vector3 LocalSize => Vector3.one;

        /// <summary>A box around the transform's position, LocalSize scaled by the lossy scale.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = LocalSize;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        /// <summary>The drawn size in world units before scaling; one unit square unless set.</summary>
        public Vector2 size { get; set; } = Vector2.one;

        protected override Vector3 LocalSize => new Vector3(size.x, size.y, 0f);
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name ?? "";
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        /// <summary>Sets a shader setting; nothing is drawn, so it is not kept.</summary>
        public void SetInt(string propertyName, int value)
        {
        }

        /// <summary>Activates the pass for drawing; nothing is drawn here, so it always succeeds.</summary>
        public bool SetPass(int pass) => true;
    }

    public static class SortingLayer
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

        /// <summary>The same id for the same name for the whole run; a new name gets the next one.</summary>
        public static int NameToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id))
                {
                    id = ids.Count;
                    ids[name] = id;
                }
                return id;
            }
        }
    }

    public static class GL
    {
        public const int LINES = 1;

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
