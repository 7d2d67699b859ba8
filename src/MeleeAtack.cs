/*
 * Clears IsAttackMelee on state exit, ending PlayerMangament's input lock for melee.
 */
using UnityEngine;

public class MeleeAtack : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAttackMelee", false);
    }
}
