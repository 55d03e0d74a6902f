/*
 * Moves this camera toward the pose and projection of one of several reference cameras.
 * SwitchToMode records the current pose as the starting point and tweens a blend factor t from 0
 * to 1. Each Update then interpolates position, rotation and projection matrix from that start
 * toward the chosen camera, so it keeps following that camera if it moves.
 */
using DG.Tweening;
using UnityEngine;

public class SwitchableCamera : MonoBehaviour
{
    public System.Collections.Generic.List<Camera> CameraModes;
    private Camera myCamera;
    private Vector3 alphaPosition;
    private Quaternion alphaRotation;
    private Matrix4x4 alphaProjection;

    public int CurrentMode { get; private set; }

    private void Awake()
    {
        myCamera = this.GetComponent<Camera>();

        // Update indexes this list every frame, so with no reference cameras the component removes
        // itself.
        if(CameraModes == null || CameraModes.Count == 0) 
        {
            Debug.LogError("Main camera should contain at least race camera");
            Destroy(this);
        }
    }

    private void Update()
    {
        var beta = CameraModes[CurrentMode];
        var betaPos = beta.transform.position;
        var betaRot = beta.transform.rotation;
        var betaProj = beta.projectionMatrix;

        var pos = Vector3.Lerp(alphaPosition, betaPos, t);
        var rot = Quaternion.Lerp(alphaRotation, betaRot, t);
        var proj = MatrixLerp(alphaProjection, betaProj, t);

        transform.position = pos;
        transform.rotation = rot;
        myCamera.projectionMatrix = proj;
    }

    public void SwitchToMode(int modeNumber, float time = 1f)
    {
        // A clamped value that differs from the request means the mode is out of range. For
        // example, mode 5 with 3 cameras clamps to 2 and is rejected.
        var newMode = Mathf.Min(CameraModes.Count - 1, Mathf.Max(0, modeNumber));

        if(newMode != modeNumber)
        {
            Debug.LogError("Cannot switch to this mode, because no such camera exists");
            return;
        }
        else
        {
            alphaPosition = transform.position;
            alphaRotation = transform.rotation;
            alphaProjection = myCamera.projectionMatrix;
            CurrentMode = newMode;

            // Kills any running blend so that two tweens don't write t. A time of 0 snaps straight
            // to the target.
            tTween?.Kill();
            if (time == 0f)
            {
                t = 1f;
            }
            else
            {
                t = 0f;
                tTween = DOVirtual.Float(0f, 1f, time, value => t = value);
            }
        }
    }

    /// <summary>
    /// Because t starts at 1, Update follows camera 0 exactly before any switch.
    /// </summary>
    private float t = 1f;
    private Tweener tTween;

    private static Matrix4x4 MatrixLerp(Matrix4x4 src, Matrix4x4 dst, float time)
    {
        Matrix4x4 res = new Matrix4x4();
        // Each of the 16 elements is interpolated on its own.
        for (int i = 0; i < 16; i++)
            res[i] = Mathf.Lerp(src[i], dst[i], time);
        return res;
    }
}
