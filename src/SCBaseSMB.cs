using UnityEngine;

/// <summary>
/// Animator state hook for animal animations; animalAnimation has to be assigned, because exiting a
/// state reads from it.
/// </summary>
public class SCBaseSMB : StateMachineBehaviour
{
    public SCAnimalAnimationUI animalAnimation;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The value read here is never used after it is fetched.
        var futureAnimation = animalAnimation.getCurrentState();
    }
    // OnStateIK is called right after Animator.OnAnimatorIK(). Code that sets up animation IK (inverse kinematics) should be implemented here.
    override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
