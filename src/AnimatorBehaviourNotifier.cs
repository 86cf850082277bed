using UnityEngine;

/// <summary>
/// Forwards animator state callbacks to Owner. Owner is not serialized, so code must assign it at
/// runtime, or each callback only logs a warning.
/// </summary>
public class AnimatorBehaviourNotifier : StateMachineBehaviour 
{
	[System.NonSerialized]
	public IAnimatorBehaviourNotifier Owner;

	const string WARNING = "Owner has not been set in this AnimatorBehaviourNotifier.";

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Owner != null)
		{
			Owner.OnStateEnter(animator, stateInfo, layerIndex);
		}
		else
		{
			// The animator's GameObject is passed as the log context so the warning points at the
			// object that sent it.
			Debug.LogWarning(WARNING, animator.gameObject);
		}
	}

	//OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Owner != null)
		{
			Owner.OnStateUpdate(animator, stateInfo, layerIndex);
		}
		else
		{
			Debug.LogWarning(WARNING, animator.gameObject);
		}
	}

	//OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Owner != null)
		{
			Owner.OnStateExit(animator, stateInfo, layerIndex);
		}
		else
		{
			Debug.LogWarning(WARNING, animator.gameObject);
		}
	}
}
