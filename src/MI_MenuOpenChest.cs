/*
 * Runs the bonus chest screen on top of the lootbox menu it derives from. Show allows one chest
 * when the daily reward is due, TapToChest rolls a prize into PlayerPrefs keys and starts the
 * chest animation, and OnPrizeCardShowed pays that stored prize to the player and offers one
 * follow-up button. Those buttons grant another chest from the rank perk at most once an hour,
 * grant one for a rewarded video, or return to the store. isOpened and isCanOpenChest together
 * gate taps, and each opening uses up the grant.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MI_MenuOpenChest : MI_MenuOpenLootbox
{

    public GameObject objChest;
    public Camera SceneCamera;

    /// <summary>
    /// Found on the inherited action object in Awake; Show and ResetChestStatus return it to its
    /// default pose.
    /// </summary>
    AnimOpenChest AnimatorChest;

    /// <summary>
    /// Re-read from MI_Menu.Link on every Show, so payouts go to whichever player is current then.
    /// </summary>
    private Player _player;

    /// <summary>
    /// Awake and ClickOnButtonRewardMoreChest hide all three buttons; OnPrizeCardShowed turns on at
    /// most one.
    /// </summary>
    public GameObject objAdsButton;
    public GameObject objAdditButton;
    public GameObject objStoreButton;

    /// <summary>
    /// isOpened blocks a second tap on an open chest, isHasWatchedAds keeps the ad button from
    /// returning in one visit, and isCanOpenChest is the pending right to open one chest.
    /// </summary>
    bool isOpened;
    bool isHasWatchedAds;
    bool isCanOpenChest;

    private void Awake()
    {
        AnimatorChest = objActionObject.GetComponent<AnimOpenChest>();

        objAdsButton.SetActive(false);
        objStoreButton.SetActive(false);
        objAdditButton.SetActive(false);
    }

    private void Start()
    {
        txtInformationText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does not call the base Show; only this screen's camera, text and chest state are reset.
    /// </summary>
    public override void Show()
    {
        Debug.Log("MI_MenuOpenChest==============>");
        _player = MI_Menu.Link.player;
        gameObject.SetActive(true);
        SceneCamera.gameObject.SetActive(true);
        txtInformationText.gameObject.SetActive(true);

        isOpened = false;
        AnimatorChest.AnimationResetToDefault();

        isHasWatchedAds = false;

        // isCanOpenChest is cleared only when the chest is opened, so a chest granted (daily timer
        // or ad) and not yet opened is kept for a later visit.
        if(DailyRewardController.Instance.CanRewardNow())
        {
            isCanOpenChest = true;
        }
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        SceneCamera.gameObject.SetActive(false);

        if (data != null)
        {
            data.GivePrizeAheadOfTime();
        }
    }

    /// <summary>
    /// Pays out the prize GeneratePrize stored, then clears it so the same prize is not paid twice.
    /// </summary>
    public void GivePrize()
    {
        // After ResetPrizeValue deletes the type key, GetInt returns Unity's default 0, so this
        // guard passes and the -1 value check below stops the payout.
        if (PlayerPrefs.GetInt("LootboxPrize_Type") > Helper.EnumUtil.GetCountEnumElements<LootboxManager.ePrizeType>())
            return;

        LootboxManager.ePrizeType ptype = (LootboxManager.ePrizeType)PlayerPrefs.GetInt("LootboxPrize_Type");
        int pvalue = PlayerPrefs.GetInt("LootboxPrize_Value");

        if (pvalue == -1)
            return;

        switch (ptype)
        {
            // Level points raise both the spendable count and the received total.
            case LootboxManager.ePrizeType.LVLPoints:
                _player.PlayerData.AddLVLPoints(pvalue);
                _player.PlayerData.AddReceiveLVLPoints(pvalue);
                break;
            case LootboxManager.ePrizeType.DNA:
                _player.PlayerData.AddPlayerDNA(pvalue);
                break;
            // Part and element were stored in LootboxManager by GeneratePrize and are reset once
            // the discount is recorded.
            case LootboxManager.ePrizeType.SkinElement:
                MonsterSkin.eSkinElement skinPart = LootboxManager.Link.GetActualSkinPart();
                ActiveMonsterSkinElement skinElement = LootboxManager.Link.GetActualPrizeSkinElement();
                _player.LootboxData.AddSkinElementDiscount(skinPart, skinElement, pvalue);
                LootboxManager.Link.ResetActualPrizeSkinElement();
                break;
        }

        ResetPrizeValue();
    }

    /// <summary>
    /// With the perk and an expired cooldown, the cooldown moves 3600 seconds ahead and a chest is
    /// granted at once; otherwise a rewarded video is shown with adsRewardChestForAds as its
    /// callback.
    /// </summary>
    public  void ClickOnButtonRewardMoreChest()
    {
        if(_player.Perks.IsHaveAdditionalChest() && PlayerPrefs.GetInt("Ranks_AdditionalChestTime") < TimeManager.GetUnixTime())
        {
            PlayerPrefs.SetInt("Ranks_AdditionalChestTime", TimeManager.GetUnixTime()+3600);
            adsRewardChestForAds();
        }
        else
        {
            AdsManager.Instance.ShowRewardedVideo(adsRewardChestForAds);
            // Set as soon as the video is requested, so OnPrizeCardShowed will not offer the ad
            // button again this visit.
            isHasWatchedAds = true;
        }

        objAdsButton.SetActive(false);
        objStoreButton.SetActive(false);
        objAdditButton.SetActive(false);
    }

    public void ClickOnButtonBackToStore()
    {
        MI_Menu.Link.Store.Show();
        MI_Menu.Link.Store.ShowSkinPanelTab(0);
        MI_Menu.Link.OpenChest.Hide();

        AudioManager.Link.playButtonClick();
    }

    /// <summary>
    /// Both grant paths land here: a chest is allowed again and returned to its closed pose for
    /// TapToChest.
    /// </summary>
    public void adsRewardChestForAds()
    {
        isCanOpenChest = true;
        ResetChestStatus();
    }

    /// <summary>
    /// The prize is rolled and the card filled before the animation starts, and the daily reward
    /// timer is reset when the chest is spent.
    /// </summary>
    public void TapToChest()
    {
        if (isOpened)
            return;
        if(!isCanOpenChest)
        {
            return;
        }

        GeneratePrize();

        DailyRewardController.Instance.ResetNextRewardTime();
        AnimatorChest.AnimationMoveChest();
        txtInformationText.gameObject.SetActive(false);
        DelegatesManager.OnPlayerOpenedBonusChest.Invoke();
        isOpened = true;
        isCanOpenChest = false;
    }

    private void GeneratePrize()
    {
        // Range(0, 101) yields 0..100: 0-69 DNA, 70-89 skin discount, 90-100 one level point; with
        // no skin element available, 70-89 also falls back to DNA.
        int random = UnityEngine.Random.Range(0, 101);

        // A skin element is rolled on every call, even when the roll lands on DNA or level points;
        // null means none was available.
        GeneratedSkinElement generatedSkinEl = MonsterSkin.GenerateRandomSkinElement();
        ActiveMonsterSkinElement generatedSkinElement = generatedSkinEl.element;
        MonsterSkin.eSkinElement generatedPartType = generatedSkinEl.partType;

        if (random < 70 || (random < 90 && generatedSkinElement == null))
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.DNA);
            // Integer Range excludes the upper bound, so DNA is 1000..1999.
            PlayerPrefs.SetInt("LootboxPrize_Value", UnityEngine.Random.Range(1000, 2000));
        }
        else if (random < 90)
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.SkinElement);
            // Skin discount is 3..5, e.g. a roll of 80 with an element gives 3, 4 or 5.
            PlayerPrefs.SetInt("LootboxPrize_Value", UnityEngine.Random.Range(3, 6));
            LootboxManager.Link.SetActualPrizeSkinElement(generatedPartType, generatedSkinElement);
        }
        else
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.LVLPoints);
            PlayerPrefs.SetInt("LootboxPrize_Value", 1);
        }

        UpdateCardInfo();
    }

    public void ResetPrizeValue()
    {
        // -1 marks that nothing is pending for GivePrize.
        PlayerPrefs.SetInt("LootboxPrize_Value", -1);
        PlayerPrefs.DeleteKey("LootboxPrize_Type");
    }

    /// <summary>
    /// Replaces the base auto-open step: the prize is paid first, then one button is chosen in the
    /// order perk chest, rewarded ad, store.
    /// </summary>
    public override void OnPrizeCardShowed()
    {
        GivePrize();
        // Same test as ClickOnButtonRewardMoreChest, so this button appears only when that handler
        // would grant a chest directly.
        if(_player.Perks.IsHaveAdditionalChest() && PlayerPrefs.GetInt("Ranks_AdditionalChestTime") < TimeManager.GetUnixTime())
        {
            objAdditButton.SetActive(true);
            return;
        }

        if (!isHasWatchedAds && AdsManager.Instance != null && AdsManager.Instance.isRewardedAdsLoading())
        {
            objAdsButton.SetActive(true);
            return;
        }
        objStoreButton.SetActive(true);
    }

    /// <summary>
    /// Undoes TapToChest's visuals and open flag but leaves isCanOpenChest to the caller.
    /// </summary>
    private void ResetChestStatus()
    {
        txtInformationText.gameObject.SetActive(true);
        AnimatorChest.AnimationResetToDefault();
        isOpened = false;
    }
}
