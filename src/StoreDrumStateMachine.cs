using UnityEngine;

/// <summary>
/// Animator state behaviour that caches the StoreDrum on the animated object the first time a state
/// is entered.
/// </summary>
public class StoreDrumStateMachine : StateMachineBehaviour
{
    StoreDrum drum;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (drum == null)
        {
            drum = animator.GetComponent<StoreDrum>();
        }
	}

	//OnStateMove is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should be implemented here
	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}
}
