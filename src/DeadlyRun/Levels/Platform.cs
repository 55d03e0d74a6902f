/*
 * Returns the bounds of the 3D Collider on this object, looking the collider up again on every
 * read.
 */
using UnityEngine;

namespace DeadlyRun.Levels {
    public class Platform : MonoBehaviour {
        public Bounds Bounds {
            get {
                return gameObject.GetComponent<Collider>().bounds;
            }
        }
    }
}
