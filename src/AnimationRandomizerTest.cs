/*
 * An empty state machine behaviour that overrides no callbacks and adds no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationRandomizerTest : StateMachineBehaviour {

}
