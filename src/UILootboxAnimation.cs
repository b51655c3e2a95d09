/*
 * Plays the lootbox reward animation when DelegatesManager reports a received lootbox. It picks
 * the matching mesh and triggers the 3D and interface animators, and Update hides both once a
 * three-second timer runs out.
 */
using GameRecommendation;
using UnityEngine;

public class UILootboxAnimation : MonoBehaviour 
{
    public int DEBUGlbtype = 1;

    public SkinnedMeshRenderer meshrenderer3DLootbox;
    public Animator animVisual3DLootbox;
    public Animator animInterface;

    private float hideTimer;
    private bool isShow;
    private int showType;

    void OnEnable()
    {
        DelegatesManager.OnPlayerReceivedLootbox += VisualGiveLootbox;
    }

    void OnDisable()
    {
        DelegatesManager.OnPlayerReceivedLootbox -= VisualGiveLootbox;
    }

    void Update()
    {
        if (hideTimer > 0)
            hideTimer -= Time.deltaTime;

        if (hideTimer <= 0 && isShow)
            HideGetLootbox(showType);
    }

    void VisualGiveLootbox(LootboxManager.eType type)
    {
        // Shifts the enum value up by one to get the 1-based type ShowGetLootbox expects; that
        // method subtracts one again to index meshLootbox.
        ShowGetLootbox((int)(type + 1));
    }

    public void ShowGetLootbox(int lootboxType)
    {
        meshrenderer3DLootbox.sharedMesh = LootboxManager.Link.meshLootbox[lootboxType - 1];
        animVisual3DLootbox.gameObject.SetActive(true);
        animVisual3DLootbox.SetTrigger("Show");
        animInterface.SetTrigger("ShowGetLootbox");
        showType = lootboxType;
        isShow = true;
        hideTimer = 3f;
    }

    public void HideGetLootbox(int lootboxType)
    {
        // Only types 1 to 3 have the HideType1 to HideType3 triggers used below.
        if (lootboxType < 1 || lootboxType > 3)
            return;

        animVisual3DLootbox.SetTrigger("HideType" + lootboxType);
        animInterface.SetTrigger("HideGetLootbox");

        isShow = false;
    }

    public void UIPulseLootbox()
    {
        // Uses the type of the last box shown, e.g. PulseLootbox2.
        animInterface.SetTrigger("PulseLootbox" + showType);
        DelegatesManager.OnLootboxIconPulsed();
    }
}
