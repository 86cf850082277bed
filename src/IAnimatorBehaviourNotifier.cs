/*
 * Declares enter, update and exit callbacks, each given the animator, state info and layer index,
 * for animator-state listeners.
 */
using UnityEngine;

public interface IAnimatorBehaviourNotifier {

    void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);

    void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);

    void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);

}
