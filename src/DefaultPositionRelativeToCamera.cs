/*
 * Places this object once, at start, at the x and y of the camera tagged StartCamera plus Offset,
 * keeping its own z. If that camera is missing, it uses the main camera instead. It then removes
 * only this component, so the placement never runs again.
 */
using UnityEngine;

public class DefaultPositionRelativeToCamera : MonoBehaviour
{
    [SerializeField]
    private Vector3 Offset = Vector3.zero;

    private void Start()
    {
        var startCameraGo = GameObject.FindGameObjectWithTag("StartCamera");
        var startCamera = startCameraGo?.GetComponent<Camera>();

        if (startCamera)
        {
            transform.position = new Vector3(
                startCamera.transform.position.x + Offset.x,
                startCamera.transform.position.y + Offset.y,
                transform.position.z);
        }
        else
        {
            transform.position = new Vector3(
                Camera.main.transform.position.x + Offset.x,
                Camera.main.transform.position.y + Offset.y,
                transform.position.z);
        }

        Destroy(this);
    }
}
