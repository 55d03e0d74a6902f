/*
 * Pins a warning marker to the edge of a canvas rectangle, where a screen ray from just above the
 * target toward the weapon leaves it. SetParams must run before Update reads target, weapon and
 * border, which it does without checks. SetParams also subscribes so that the marker's GameObject
 * is destroyed when the weapon becomes visible or stops being dangerous. Each frame, Update
 * projects the rectangle's corners and the target to the screen. It tests the ray against each
 * edge and converts the first hit into the rectangle's local space.
 */
using DeadlyRun.Game.Items.Weapons;
using UnityEngine;

public class WarningSign : MonoBehaviour
{
    private Transform target;

    private ITargetedWeapon weapon;

    private RectTransform border;

    private void Start()
    {
    }

    public void SetParams(Transform target, ITargetedWeapon weapon, RectTransform canvas)
    {
        this.target = target;
        this.weapon = weapon;
        border = canvas;

        this.weapon.BecameVisible += WeaponOnBecameVisible;
        this.weapon.BecameNotDangerous += WeaponOnBecameVisible;
    }

    private void WeaponOnBecameVisible()
    {
        // Unity's check is false once this object is destroyed, so a late event does nothing.
        if (this)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // The ray starts 0.8 units above the target's origin.
        var target = this.target.position + Vector3.up * 0.8f;

        var trajectory = (weapon.Position - target).normalized;

        var corners = new Vector3[4];

        border.GetWorldCorners(corners);

        for (var i = 0; i < 4; i++)
        {
            corners[i] = Camera.main.WorldToScreenPoint(corners[i]);
        }

        var origin = Camera.main.WorldToScreenPoint(target);

        // A direction 2000 pixels long; the world-space trajectory's x and y serve as the screen
        // direction.
        var mult = trajectory * 2000;

        var rayFrom = new Vector3(origin.x, origin.y, 0);
        var rayTo = new Vector3(mult.x, mult.y, 0);

        var intersection = Vector3.zero;

        var res = false;

        for (var i = 0; i < 4; i++)
        {
            // Edge i runs from corner i to corner i+1 and wraps from the last corner to the first.
            var point = corners[i + 0];
            var point1 = corners[(i + 1) % 4];

            var bordFrom = new Vector3(point.x, point.y, 0);

            var vector = point1 - point;
            var bordTo = new Vector3(vector.x, vector.y, 0);

            if (LineLineIntersection(out intersection, bordFrom, bordTo, rayFrom, rayTo))
            {
                res = true;
                break;
            }
        }

        if (res)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(border, intersection, Camera.main, out var localPoint);
            transform.localPosition = localPoint;
        }
        else
        {
            // When no edge is hit, the marker is parked far off screen.
            transform.localPosition = new Vector3(-10000, -10000);
        }
    }

    /// <summary>
    /// Intersects the segment starting at linePoint1 along lineVec1 with the one starting at
    /// linePoint2 along lineVec2. s1 must place the crossing within the first segment.
    /// </summary>
    private bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {
        intersection = Vector3.zero;

        var v1 = linePoint2 - linePoint1; // vector between points
        var c1 = Vector3.Cross(lineVec1, lineVec2); // cross vectors...
        var c2 = Vector3.Cross(v1, lineVec2); // cross between point vector and linevector2
        var d1 = Vector3.Dot(v1, c1); // dot them up

        // lines are not coplanar...
        if (d1 <= -0.00001f || d1 >= 0.00001f)
        {
            return false;
        }

        // get the scalar parameter of the closest point on line 1
        var s1 = Vector3.Dot(c2, c1) / c1.sqrMagnitude;

        // and return the point
        if (s1 >= 0f && s1 <= 1f)
        {
            intersection = linePoint1 + lineVec1 * s1;

            var bordTo = lineVec2;
            var dist = intersection - linePoint2;
            var proj = Vector3.Dot(dist, bordTo);

            // The hit must lie ahead of the ray's start and no further than its length.
            if (proj > 0 && dist.magnitude <= bordTo.magnitude)
            {
                return true;
            }

            return false;
        }

        return false;
    }
}
