/*
 * Spawns the splash effect two units above the player each time its Drowned event fires.
 */
using DeadlyRun.Game.Players;
using UnityEngine;

public class WaterSplasher : MonoBehaviour {
	public GameObject SplashFx;

	PlayerController playerController;

	void Start(){
		playerController = this.GetComponent<PlayerController>();

		// This needs a PlayerController on the same object.
		playerController.Drowned += PlayerControllerOnDrowned;
	}

	void PlayerControllerOnDrowned () {
		Instantiate(SplashFx, transform.position + new Vector3(0, 2), Quaternion.identity);
	}
}
