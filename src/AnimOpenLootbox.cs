/*
 * Plays the lootbox opening sequence: move, show prize card, hide card, hide box. It does this by
 * setting Animator triggers and answering the Animator with Event_ and UIPulse methods that call
 * back into the lootbox menu controller. The Is* queries read layer 0 state tags so callers can
 * avoid restarting a step that is already playing. Prizes are granted inside the pulse methods.
 * The prize value comes from LootboxManager's current prize, so that value must already be set
 * when the pulse fires.
 */
using UnityEngine;

public class AnimOpenLootbox : MonoBehaviour
{
    private MI_MenuOpenLootbox Controller;
    /// <summary>
    /// Overwritten in Start with this object's own Animator, whatever was assigned in the
    /// Inspector.
    /// </summary>
    public Animator animator=null;
    public bool IsOpened = false;


    private void Start()
    {
        animator = GetComponent<Animator>();
        Controller = MI_Menu.Link.OpenLootbox;
    }

    void Update()
    {
        
    }

    public void AnimationMoveLootbox()
    {
        if (IsLootboxMoving())
            return;

        animator.SetTrigger("MoveLootbox");
        // Set as soon as the move is triggered and never cleared in this class.
        IsOpened = true;
    }

    public void AnimationHideLootbox()
    {
        
        animator.SetTrigger("HideLootbox");
    }
    
    public void AnimationShowCard()
    {
        if (IsLootboxShowingCard())
            return;

        animator.SetTrigger("ShowPrizeCard");
    }

    public void Event_PrizeCardShowed()
    {
        // IdlePrizeCard is triggered before the controller is told, so the card is already heading
        // to its idle state when the controller reacts.
        animator.SetTrigger("IdlePrizeCard");
        Controller.OnPrizeCardShowed();
    }


    public void AnimationHideCardDNA()
    {
        animator.SetTrigger("HidePrizeCardDNA");
    }

    public void AnimationHideCardLVLPoints()
    {
        animator.SetTrigger("HidePrizeCardLVL");
    }

    public void AnimationHideCardSkinElement()
    {
        animator.SetTrigger("HidePrizeCardElement");
    }


    //----------------------------------------------pulse

    

    public void UIPulseDNA()
    {
        // Each pulse method first pulses the UI element keyed by a string, then grants the
        // matching prize type. DNA pairs with "DNA", LVLPoints with "LVLPoints", and SkinElement
        // with "StoreButton".
        DelegatesManager.OnPulseUIElement.Invoke("DNA");
        Controller.data.GivePrize(LootboxManager.ePrizeType.DNA, LootboxManager.Link.GetActualPrizeValue());
    }

    public void UIPulseLVLPoints()
    {
        DelegatesManager.OnPulseUIElement.Invoke("LVLPoints");
        Controller.data.GivePrize(LootboxManager.ePrizeType.LVLPoints, LootboxManager.Link.GetActualPrizeValue());
    }

    public void UIPulseStoreButton()
    {
        DelegatesManager.OnPulseUIElement.Invoke("StoreButton");
        
        Controller.data.GivePrize(LootboxManager.ePrizeType.SkinElement, LootboxManager.Link.GetActualPrizeValue());
    }




    public bool IsLootboxMoving()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).IsTag("MoveLootbox"))
            return true;

        return false;
    }

    public bool IsLootboxIdle()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
            return true;

        return false;
    }

    public bool IsLootboxShowingCard()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("ShowCard"))
            return true;

        return false;
    }


    public bool IsLootboxHideCard()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HidePrizeCard"))
            return true;

        return false;
    }


    public bool IsLootboxHided()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HideLootbox"))
            return true;

        return false;
    }




    //--------------------------events
    public void Event_LootboxStopMoving()
    {
        Controller.OnLootboxStopMoving();
    }

    public void Event_PrizeCardHided()
    {
        Controller.OnPrizeCardHided();
    }

    public void Event_OnLootboxHided()
    {
        // Passes -1 to SetLootboxMesh after the box has hidden; its meaning is defined by the
        // controller.
        Controller.SetLootboxMesh(-1);
    }


    public void Event_StartMainIdleAnimation()
    {
        Controller.OnStartMainIdleAnimation();
    }



}
