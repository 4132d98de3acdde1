/*
 * Destroys the Animator's GameObject as soon as this state is entered.
 */
using UnityEngine;

public class SelfDestroyAnimation : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        MonoBehaviour.Destroy(animator.gameObject);
    }
}
