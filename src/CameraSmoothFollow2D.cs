/*
 * Keeps a camera following a runner in 2D. Awake builds a shared line material and caches the
 * Camera. The Start coroutine waits for Target, then jumps the camera so the target sits on the
 * window's snap point. Update then steers the camera each frame. CameraWindow is a fraction of the
 * screen size; every use turns it into pixels and then projects it into world space at the
 * target's depth. Update leads the target by a smoothed, speed-based offset, keeps the target
 * inside the window and the view above the level floor, and caps the step per frame; OnPostRender
 * draws the window when ShowGizmos is on.
 */
using System.Collections;
using System.Collections.Generic;
using Base.Physics;
using DeadlyRun.Levels;
using JetBrains.Annotations;
using UnityEngine;

public class CameraSmoothFollow2D : MonoBehaviour
{
    /// <summary>
    /// Lead per unit of speed above MinTargetSpeed; a negative value reverses the lead.
    /// </summary>
    [Range(-0.3f, 0.3f)]
    public float OffsetPerSpeedMultiplier = 0;

    [Range(0, 30)]
    public float WidthPerSpeedMultiplier = 0;

    /// <summary>
    /// Height above Target.position taken as the target's top; Update keeps that top below the
    /// window's upper edge.
    /// </summary>
    public float TargetHeight = 1.8f;

    /// <summary>
    /// Fraction of the window's height, from bottom (0) to top (1), where vertical snapping holds
    /// the target.
    /// </summary>
    [Range(0, 1)]
    public float VerticalSnapPosition = 0.5f;

    [Range(0, 10)]
    public float VerticalPositionSnappingSpeed = 1;

    /// <summary>
    /// Base cap on camera movement in world units per second; Update raises it for larger offsets.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 100)]
    private float ClampSpeed = 15;

    /// <summary>
    /// Shared by every instance and built once in Awake.
    /// </summary>
    private static Material lineMaterial;

    private Camera camera;

    /// <summary>
    /// Fractions of the screen: x and width are multiplied by Screen.width, y and height by
    /// Screen.height.
    /// </summary>
    [EditorAssigned]
    public Rect CameraWindow;

    public float MinTargetSpeed;

    public ICameraTarget Target;

    public bool VerticalPositionSnapping;

    public bool PlatformSnapping;

    public bool ShowGizmos;

    /// <summary>
    /// Lead actually applied; each frame it moves 10% of the way toward the speed-based value.
    /// </summary>
    private float currentOffset;

    private float currentWidthOffset;

    public LevelDescriptor LevelDescr { get; set; }

    /// <summary>
    /// Runs after Awake has cached camera. It polls each frame until Target is assigned, then moves
    /// once, with no easing or clamping.
    /// </summary>
    private IEnumerator Start()
    {
        camera.transparencySortMode = TransparencySortMode.Orthographic;

        while (Target == null)
        {
            yield return null;
        }

        var rect = new Rect(
            CameraWindow.x * Screen.width,
            CameraWindow.y * Screen.height,
            CameraWindow.width * Screen.width,
            CameraWindow.height * Screen.height);

        // The target's screen depth is reused, so the snap point converts back to world space on
        // the target's own plane.
        var targetScreenPoint = camera.WorldToScreenPoint(Target.position);
        var snapScreen = new Vector3(rect.center.x, Mathf.Lerp(rect.yMin, rect.yMax, VerticalSnapPosition), targetScreenPoint.z);
        var snapPoint = camera.ScreenToWorldPoint(snapScreen);

        var offset = Target.position - snapPoint;
        offset.z = 0;

        // Translate moves along the camera's own axes, so this world-space offset matches only
        // while the camera is unrotated.
        transform.Translate(offset);
    }

    /// <summary>
    /// Each vertical rule below can replace the one before it. LevelDescr must be set once Target
    /// is, because the floor check reads it.
    /// </summary>
    private void Update()
    {
        if (Target == null)
        {
            return;
        }

        float xOffset = 0;
        float yOffset = 0;
        const float zOffset = 0;

        var rect = new Rect(
            CameraWindow.x * Screen.width,
            CameraWindow.y * Screen.height,
            CameraWindow.width * Screen.width,
            CameraWindow.height * Screen.height);
        var targetPosition = Target.position;
        var targetScreenPoint = camera.WorldToScreenPoint(targetPosition);

        var targetSnapScreenY = Mathf.Lerp(rect.yMin, rect.yMax, VerticalSnapPosition);

        // Example: speed 12, MinTargetSpeed 2 and multiplier 0.1 give a lead of 1 unit, which
        // currentOffset approaches per frame, not per second.
        var offset = (Target.AvHorizontalSpeed - MinTargetSpeed) * OffsetPerSpeedMultiplier;

        currentOffset = Mathf.Lerp(currentOffset, offset, 0.1f);

        var snapPositionScreen = new Vector3(rect.center.x, targetSnapScreenY, targetScreenPoint.z);
        // After the move, the window centre lies currentOffset units left of the target.
        var snapPositionWorld = camera.ScreenToWorldPoint(snapPositionScreen);

        // Uses the smoothed currentOffset, so the lead ahead of the runner follows speed changes
        // gradually.
        xOffset = targetPosition.x - currentOffset - snapPositionWorld.x;

        var maxPositionScreen = new Vector3(rect.center.x, rect.yMax, targetScreenPoint.z);
        var maxPositionWorld = camera.ScreenToWorldPoint(maxPositionScreen);

        var minPositionScreen = new Vector3(rect.center.x, rect.yMin, targetScreenPoint.z);
        var minPositionWorld = camera.ScreenToWorldPoint(minPositionScreen);

        if (VerticalPositionSnapping)
        {
            if ((PlatformSnapping && Target.OnFloor) || !PlatformSnapping)
            {
                var snapOffsetY = targetPosition.y - snapPositionWorld.y;
                // Closes part of the gap each frame: a 2-unit gap with speed 1 at 0.02 s per frame
                // moves 0.04.
                yOffset = snapOffsetY * VerticalPositionSnappingSpeed * Time.deltaTime;
            }
        }

        // A top above the window closes the whole gap at once, replacing the eased value.
        if (maxPositionWorld.y < targetPosition.y + TargetHeight)
        {
            yOffset = targetPosition.y + TargetHeight - maxPositionWorld.y;
        }

        // Feet below the window bottom win over the top check, because this assignment comes last.
        if (minPositionWorld.y > targetPosition.y)
        {
            yOffset = targetPosition.y - minPositionWorld.y;
        }

        // Half the visible height in world units at distance -transform.position.z; for example, z
        // -10 with a 60 degree field of view gives about 5.77.
        var pixelHeight = -transform.position.z * Mathf.Tan(camera.fieldOfView / 2 * Mathf.Deg2Rad);
        const int floorOffset = -2;

        // Keeps the view's lower edge at least 2 units above the floor: with floor Y 0 and the
        // 5.77 above, the camera stays at or above y 7.77. This check overrides every earlier
        // vertical rule.
        if (transform.position.y + yOffset < LevelDescr.LevelFloor.Y - floorOffset + pixelHeight)
        {
            yOffset = LevelDescr.LevelFloor.Y - floorOffset + pixelHeight - transform.position.y;
        }

        var translateOffset = new Vector3(xOffset, yOffset, zOffset);

        var sqrMag = translateOffset.sqrMagnitude;
        // Larger offsets catch up faster: a 10-unit offset has sqrMag 100, which doubles the cap,
        // so ClampSpeed 15 at 0.02 s allows 0.6 units.
        var multiplier = 1 + sqrMag / 100;
        var translateCorrection = Vector3.ClampMagnitude(translateOffset, ClampSpeed * multiplier * Time.deltaTime);

        transform.Translate(translateCorrection);
    }

    private void Awake()
    {
        if (!lineMaterial)
        {
            // Unity has a built-in shader that is useful for drawing
            // simple colored things.
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            lineMaterial = new Material(shader);
            // HideAndDontSave keeps the material out of the scene, so later instances reuse it.
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            // Turn on alpha blending
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // Turn off backface culling
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            // Turn off depth writes
            lineMaterial.SetInt("_ZWrite", 0);
        }

        camera = GetComponent<Camera>();
    }

    /// <summary>
    /// Unity calls this after this GameObject's camera renders, so the lines are drawn over the
    /// frame.
    /// </summary>
    public void OnPostRender()
    {
        if (!ShowGizmos)
        {
            return;
        }

        DrawCameraWindow();
    }

    private void DrawCameraWindow()
    {
        // Screen points are placed 10 units in front of the camera when converted to world space.
        const int z = 10;

        // SetPass comes before GL.Begin, so the lines use lineMaterial's color with alpha
        // blending.
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(new Color(lineMaterial.color.r, lineMaterial.color.g, lineMaterial.color.b, lineMaterial.color.a));

        var rect = new Rect(
            CameraWindow.x * Screen.width,
            CameraWindow.y * Screen.height,
            CameraWindow.width * Screen.width,
            CameraWindow.height * Screen.height);

        // Despite their names, these are screen points on the window's centre column, at its
        // bottom and top edges.
        var worldMin = new Vector3(rect.center.x, rect.yMin, z);
        var worldMax = new Vector3(rect.center.x, rect.yMax, z);

        var snapVec = Vector3.Lerp(worldMin, worldMax, VerticalSnapPosition);

        // Marks the snap height with a 120-pixel horizontal line.
        if (VerticalPositionSnapping)
        {
            var p = camera.ScreenToWorldPoint(snapVec + new Vector3(60, 0));
            var vec = camera.ScreenToWorldPoint(snapVec - new Vector3(60, 0));
            GL.Vertex3(p.x, p.y, p.z);
            GL.Vertex3(vec.x, vec.y, vec.z);
        }

        // A vertical line through the window, then 60-pixel marks at its top and bottom.
        var point0 = camera.ScreenToWorldPoint(worldMin);
        var point1 = camera.ScreenToWorldPoint(worldMax);
        GL.Vertex3(point0.x, point0.y, point0.z);
        GL.Vertex3(point1.x, point1.y, point1.z);

        var point2 = camera.ScreenToWorldPoint(worldMax + new Vector3(30, 0));
        var point3 = camera.ScreenToWorldPoint(worldMax - new Vector3(30, 0));
        GL.Vertex3(point2.x, point2.y, point2.z);
        GL.Vertex3(point3.x, point3.y, point3.z);

        var point4 = camera.ScreenToWorldPoint(worldMin + new Vector3(30, 0));
        var point5 = camera.ScreenToWorldPoint(worldMin - new Vector3(30, 0));
        GL.Vertex3(point4.x, point4.y, point4.z);
        GL.Vertex3(point5.x, point5.y, point5.z);

        GL.End();
    }
}
