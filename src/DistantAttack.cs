/*
 * Clears IsAttackDistant when the state exits, which ends PlayerMangament's input lock.
 */
using UnityEngine;

public class DistantAttack : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAttackDistant", false);
    }
}
