/*
 * On each 2D collision, with about even odds, either ignores that collider from then on or knocks
 * the hit body away with an impulse at the first contact point.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Networking;
using UnityEngine;

public class ThrowStuffFromCollider : MonoBehaviour {
	[SerializeField]
	NetworkPlayerHandler player;

	void OnCollisionEnter2D(Collision2D coll){
		if(UnityEngine.Random.Range(0f, 1f) > 0.5) {
			Physics2D.IgnoreCollision(this.GetComponent<Collider2D>(), coll.collider); return;
		}
		var playerSpeed = player.GetComponent<PlayerController>().CurrentSpeed;
		// The angle is 50 to 69 degrees because the integer Range excludes its upper bound. The
		// force is three times the player's speed, so speed 4 gives an impulse of 12.
		int angle = 70 + UnityEngine.Random.Range(-20, 20);
		var breakAngle = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
		var breakAmount = playerSpeed.magnitude * 3f;

		coll.rigidbody.AddForceAtPosition(breakAngle * breakAmount , coll.contacts[0].point , ForceMode2D.Impulse);
	}
}
