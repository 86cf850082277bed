/*
 * Runs a four-state window lifecycle (Hidden, Opening, Open, Hiding) through an Animator with Show
 * and Hide states. Initialize plays Show from Hidden and Hide plays Hide from Open, and each
 * returns false and does nothing in any other state. When OnStateExit reports Show ending, the
 * window becomes Open, enables the component and calls OnOpen. When Hide ends, it becomes Hidden
 * and calls OnHidden. The component is disabled in Awake and in Hide, so subclass Update logic
 * runs only while Open.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class WindowManager : MonoBehaviour, IAnimatorBehaviourNotifier {

    protected enum WindowStates {
        Hidden,
        Opening,
        Open,
        Hiding
    }

    private int ShowID = Animator.StringToHash("Show");
    private int HideID = Animator.StringToHash("Hide");
    
    private Animator WindowAnimator;
    protected WindowStates WindowState;



    protected virtual void Awake() {
        // Components
        WindowAnimator = GetComponent<Animator>();

        // Variables
        WindowState = WindowStates.Hidden;

        // State
        enabled = false;

        // Initialize
        InitializeBehaviours();
    }

    protected virtual bool Initialize() {
        // Check requirements
        if (WindowState != WindowStates.Hidden) return false;

        WindowAnimator.Play(ShowID);
        WindowState = WindowStates.Opening;

        return true;
    }

    protected virtual bool Hide() {
        // Check requirements
        if (WindowState != WindowStates.Open) return false;

        WindowAnimator.Play(HideID);
        WindowState = WindowStates.Hiding;
        enabled = false;

        return true;
    }

    protected virtual void OnOpen() { }
    protected virtual void OnHidden() { }


    #region IAnimatorBehaviourNotifier

    private void InitializeBehaviours() {
        // Point all action notifiers to this instance
        AnimatorBehaviourNotifier[] ActionsNotifiersBehaviours = WindowAnimator.GetBehaviours<AnimatorBehaviourNotifier>();
        for (int i = 0; i < ActionsNotifiersBehaviours.Length; i++) {
            ActionsNotifiersBehaviours[i].Owner = this;
        }
    }

    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Matches the state's short name hash, so the animator states must be named exactly Show
        // and Hide.
        if (stateInfo.shortNameHash == HideID) {
            WindowState = WindowStates.Hidden;
            OnHidden();
        } else if (stateInfo.shortNameHash == ShowID) {
            WindowState = WindowStates.Open;
            enabled = true;
            OnOpen();
        }
    }

    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    #endregion

}
