/*
 * Pushes any 2D rigidbody entering its trigger upward with a fixed force, tilted by a random angle
 * within plus or minus range degrees.
 */
namespace DeadlyRun.UI.Components {
    using JetBrains.Annotations;
    using UnityEngine;

    public class LotteryForce : MonoBehaviour {
        [SerializeField, EditorAssigned] private int force = 1300;
        [SerializeField, EditorAssigned] private int range = 15;

        public static void PushBall(Rigidbody2D ball, float range, float force) {
            float randAngle = Random.Range(-range, range);
            // Rotating Vector3.up about the Z axis tilts the push; a range of 15 allows up to 15
            // degrees either side.
            Quaternion angle = Quaternion.AngleAxis(randAngle, Vector3.forward);
            ball.AddForce(angle * Vector3.up * force);
        }

        public void OnTriggerEnter2D(Collider2D collision) {
            PushBall(collision.gameObject.GetComponent<Rigidbody2D>(), range, force);
        }
    }
}
