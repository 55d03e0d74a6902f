/*
 * On entering its animator state, plays the fall sound from the PlayerSounds component on the
 * animator's object or one of its parents.
 */
using UnityEngine;

public class PlayerFallState : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.GetComponentInParent<PlayerSounds>().PlayFall();
    }
}
