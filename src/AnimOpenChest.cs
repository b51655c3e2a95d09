/*
 * Drives the chest Animator through triggers and reports back to the chest menu controller. Each
 * state check reads only layer 0 tags, so the Animator's state tags must match the strings used
 * here.
 */
using UnityEngine;

public class AnimOpenChest : MonoBehaviour
{
    private Animator animator = null;
    private MI_MenuOpenChest Controller=null;
    



    private void Start()
    {
        animator = GetComponent<Animator>();
        // Requires MI_Menu.Link to be set before this Start runs.
        Controller = MI_Menu.Link.OpenChest;
    }

    public void AnimationOpenChest()
    {
        animator.SetTrigger("OpenChest");
    }

    public void AnimationMoveChest()
    {
        // Skipping the trigger while a move is already playing keeps a second MoveChest trigger
        // from queueing and replaying the move afterwards.
        if (IsChestMoving())
            return;

        animator.SetTrigger("MoveChest");
    }

    public void AnimationResetToDefault()
    {
        // The animator is only cached in Start, so a reset requested before then is ignored
        // instead of failing.
        if (animator == null)
            return;

        if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {
            animator.SetTrigger("ResetToDefault");
        }
    }

    public void Event_OnShowedPrizeCard()
    {
        Controller.OnPrizeCardShowed();
    }


    public bool IsChestMoving()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("MoveChest"))
            return true;

        return false;
    }
}
