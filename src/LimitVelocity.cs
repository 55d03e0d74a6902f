/*
 * Softly limits a 2D rigidbody's speed and spin in each physics step.
 */
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

public class LimitVelocity : MonoBehaviour {
    private Rigidbody2D rigidbody;
    [SerializeField] private float maxVelocity;

    private void Start() {
        rigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate() {
        if ( rigidbody.velocity.magnitude > maxVelocity ) {
            // Speed is cut by 1% per step instead of being clamped, so speed above maxVelocity
            // decays over several steps.
            rigidbody.velocity *= 0.99f;
        }

        // Spin above 720 degrees per second, which is two turns, loses 5% per step.
        if ( Mathf.Abs( rigidbody.angularVelocity) > 360 * 2 ) {
            rigidbody.angularVelocity *= 0.95f;
        }
    }
}
