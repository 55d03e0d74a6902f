// Engine stand-in: UnityEngine.Camera and RectTransformUtility. A camera draws nothing; it holds
// its settings, and converts between screen and world points as an orthographic camera placed at
// its transform's position (rotation ignored) that shows 2 * orthographicSize world units from
// the bottom to the top of the screen.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private Matrix4x4? projection;

        /// <summary>The first live, enabled camera tagged MainCamera, or else the first live, enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var cameras = EngineHost.SceneObjects()
                    .Where(go => go.IsLive)
                    .SelectMany(go => go.GetComponents<Camera>())
                    .Where(c => c.enabled)
                    .ToList();
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        private const float NearClipPlane = 0.3f;
        private const float FarClipPlane = 1000f;

        public float aspect => Screen.height == 0 ? 1f : Screen.width / (float)Screen.height;

        public TransparencySortMode transparencySortMode { get; set; }

        /// <summary>The orthographic projection of the settings above, unless one was set.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (projection.HasValue)
                {
                    return projection.Value;
                }
                var m = Matrix4x4.identity;
                const float depth = FarClipPlane - NearClipPlane;
                m.m00 = 1f / (orthographicSize * aspect);
                m.m11 = 1f / orthographicSize;
                m.m22 = -2f / depth;
                m.m23 = -(FarClipPlane + NearClipPlane) / depth;
                return m;
            }
            set => projection = value;
        }

        /// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(
                eye.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                eye.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                eye.z + position.z);
        }

        /// <summary>A world point to screen pixels (z: its distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(
                ((position.x - eye.x) / halfWidth + 1f) / 2f * Screen.width,
                ((position.y - eye.y) / halfHeight + 1f) / 2f * Screen.height,
                position.z - eye.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point on the plane of rect, in rect's local space. With no camera the canvas
        /// is an overlay whose world units are screen pixels.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            float planeZ = rect.position.z;
            var world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, planeZ)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, planeZ - cam.transform.position.z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
