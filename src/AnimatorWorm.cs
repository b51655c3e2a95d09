/*
 * Entering its animator state calls OnFinishEatAnimation on the animated object's TrapWorm, when
 * that component exists.
 */
using UnityEngine;

public class AnimatorWorm : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TrapWorm worm = animator.gameObject.GetComponent<TrapWorm>();
        if(worm!=null)
        {
            worm.OnFinishEatAnimation();
        }
    }
}
