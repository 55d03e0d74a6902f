// Engine stand-in: stands in for UnityEngine.Rect, a 2D rectangle given by corner and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Read-only here, whereas Unity's xMin, xMax, yMin and yMax can be set to move one edge.
        /// </summary>
        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;

        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
    }
}
