/*
 * Starts the countdown by setting the Start trigger on this object's Animator.
 */
using UnityEngine;

public class Referee : MonoBehaviour {
  public void Countdown() {
    GetComponent<Animator>().SetTrigger("Start");
  }
}
