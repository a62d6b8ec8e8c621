/*
 * Animator state behaviour that destroys the animated GameObject once this state exits.
 */
using UnityEngine;

public class AnimationDestroyer : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Object.Destroy(animator.gameObject);
    }
}
