/*
 * Tells the lootbox menu whenever the Animator enters any state tagged Idle.
 */
using UnityEngine;
using UnityEngine.Events;

public class StateMachineLootbox : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateInfo.IsTag("Idle"))
            MI_Menu.Link.OpenLootbox.OnLootboxStartIdleAnimation();
    }
}
