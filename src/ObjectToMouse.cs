/*
 * Each frame, moves this object to the world point under the mouse cursor, with depth fixed at 25.
 */
using UnityEngine;

public class ObjectToMouse : MonoBehaviour {
  void Update() {
    Vector3 worldCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    worldCoord.z = 25;
    transform.position = worldCoord;
  }
}
