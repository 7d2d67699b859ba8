/*
 * Resets IsAttacking to false each frame the attached state runs, undoing what TestBehavior sets
 * for each queued animation.
 */
using UnityEngine;

public class SpawningEnd : StateMachineBehaviour
{

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAttacking", false);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {        
    }
}
