/*
 * Offer-wall menu that grants a configured reward after a rewarded video, or starts an in-app
 * purchase by product identifier. A prize click stores its index in PlayerPrefs, hides the menu
 * and asks for a rewarded video. The completion callback reads that index back, so the stored key
 * is the only link between the click and the reward. In the editor the reward is granted at once
 * without an ad.
 */
using System.Collections.Generic;
using UnityEngine;
using static Helper;

public class MI_MenuOfferWall : MonoBehaviour, IMenu
{
    public IAP.InAppManager IAPManager;

    public OfferWall.PrizeForAds[] PrizeForAds;
    public OfferWall.PrizeIAP[] PrizeIAP;

    public OfferWall.SubMenu[] SubMenu;

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
		Debug.Log ("MI_MenuOfferWall==============>");
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a weight list that gives every configured prize the same weight, 10, and lets
    /// RandomDistrib pick an index from it.
    /// </summary>
    private OfferWall.PrizeForAds GetRandomPrizeForAds()
    {
        List<int> propabilities = new List<int>();
        for (int i = 0; i < PrizeForAds.Length; i++)
        {
            propabilities.Add(10);
        }

        int randomIndex = RandomDistrib.GetRandomElementIndex(propabilities);

        // The configured instance itself is returned and its ID overwritten.
        OfferWall.PrizeForAds result = PrizeForAds[randomIndex];
        result.ID = randomIndex;

        return result;
    }
    private OfferWall.PrizeIAP GetRandomPrizeIAP()
    {
        List<int> propabilities = new List<int>();
        for (int i = 0; i < PrizeIAP.Length; i++)
        {
            propabilities.Add(10);
        }

        int randomIndex = RandomDistrib.GetRandomElementIndex(propabilities);

        // Same selection as GetRandomPrizeForAds, applied to the purchase prizes.
        OfferWall.PrizeIAP result = PrizeIAP[randomIndex];
        result.ID = randomIndex;

        return result;
    }

    public void OnClickGetPrize(int prizeID)
    {
        // Persisting the index lets adsRewardPrize, which takes no arguments, know which prize the
        // finished video pays for.
        PlayerPrefs.SetInt("OfferWall_Prize", prizeID);
        Hide();
        if (Application.isEditor)
        {
            adsRewardPrize();
            return;
        }
        AdsManager.Instance.ShowRewardedVideo(adsRewardPrize);
    }
    private void adsRewardPrize()
    {
        // GetInt returns 0 when the key was never written, and an index outside PrizeForAds is
        // dropped with no reward.
        int prizeID = PlayerPrefs.GetInt("OfferWall_Prize");
        if (prizeID < 0 || prizeID >= PrizeForAds.Length)
            return;

        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        OfferWall.PrizeForAds prize = PrizeForAds[prizeID];

        switch (prize.Type)
        {
            case OfferWall.PrizeForAds.PrizeType.DNA:
                player.PlayerData.AddPlayerDNA(prize.Count);
                break;
            case OfferWall.PrizeForAds.PrizeType.LVLPoint:
                player.PlayerData.AddLVLPoints(prize.Count);
                break;
            case OfferWall.PrizeForAds.PrizeType.Lootbox2:
                player.LootboxData.Give(LootboxManager.eType.Type2);
                break;
        }
    }

    public void OnClickBuyPrize(string identifier)
    {
        IAPManager.BuyProductID(identifier);
        Hide();
    }
}
