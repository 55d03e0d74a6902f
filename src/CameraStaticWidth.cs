/*
 * Each frame, including in the editor, sets the vertical field of view so RequiredWidth fits
 * across the view at distance |z|.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CameraStaticWidth : MonoBehaviour
{
    [Range(1f, 20f)]
    public float RequiredWidth = 10f;
    private Camera camera;
    void Awake()
    {
        camera = GetComponent<Camera>();
    }
    private void Update()
    {
        //查看資料: https://answers.unity.com/questions/1064678/how-to-calculate-field-of-view-for-a-camera-ortram.html
        float a = RequiredWidth / camera.aspect;
        float b = Mathf.Abs(transform.position.z);
        // For example, width 10, aspect 2 and z -5 give atan2(2.5, 5) ≈ 26.6°, so about 53°.
        camera.fieldOfView = 2.0f * Mathf.Rad2Deg * Mathf.Atan2(a / 2f, b);
    }
}
