/*
 * Animator state behaviour that ties the animated object's visibility to a state: entering the
 * state activates the object and leaving it deactivates it.
 */
using UnityEngine;

public class AutoActivator : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(true);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
