/*
 * Clears the animator's IsJump flag when the attached state exits.
 */
using UnityEngine;

public class Jump : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsJump", false);
    }
}
