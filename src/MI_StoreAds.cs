/*
 * Runs the store's ads: an interstitial every few purchases, and a rewarded video that pays DNA or
 * one level point, each on a cooldown kept as a saved Unix timestamp. Remote settings supply the
 * purchase-ad frequency, read at Start and again on every update. MI_MenuStore.ShowNoEnoughMenu
 * sets rewardForAdsType, and AdsRewardMoney later reads it to choose which currency the video
 * pays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MI_StoreAds : MonoBehaviour
{
    private Player _player;

    //0 - dna, 1 - lvlpoint
    internal int rewardForAdsType;

    /// <summary>
    /// Purchases between interstitials; 3 until remote settings return a value.
    /// </summary>
    private int _adsDisplayFreq;

	private void Start ()
    {
        Debug.Log("MI_StoreAds=============>");
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        HandleRemoteUpdate();
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }

    private void HandleRemoteUpdate()
    {
        _adsDisplayFreq = RemoteSettings.GetInt("Ads_PurchaseDisplayFreq", 3);
    }

    /// <summary>
    /// With the frequency at 3, the counter reads 0, 1, 2 and 3 on the first four calls, and the ad
    /// fires on the 4th call. The key is then reset to 1, so the ad fires on calls 7, 10 and so on,
    /// and nothing is counted while Data_NoAds is 315.
    /// </summary>
    public void ShowAdsEveryBought()
    {
        if (PlayerPrefs.GetInt("Data_NoAds") != 315)
        {
            if (PlayerPrefs.GetInt("Data_AdsBuyShowCount") >= _adsDisplayFreq)
            {
                // Показываем полноэкранную рекламу.
                if (AdsManager.Instance != null)
                {
                    if (VersionControl.Version == VersionControl.eVersion.F2P)
                    {
                        // Показываем полноэкранную рекламу.
                        AdsManager.Instance.ShowInterstitial();
                    }
                }

                // The reset happens even when no interstitial was shown (no AdsManager or not
                // F2P), so the cycle keeps its length.
                PlayerPrefs.DeleteKey("Data_AdsBuyShowCount");
            }

            PlayerPrefs.SetInt("Data_AdsBuyShowCount", PlayerPrefs.GetInt("Data_AdsBuyShowCount") + 1);
        }
    }

    public void ClickOnWatchVideo()
    {
        // Seconds since the Unix epoch, truncated to int, compared with the saved cooldown stamps.
        int CurUnixCount = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

        // Level-point rewards are refused before any video while their cooldown is still running.
        if (rewardForAdsType == (int)Currency.eCurrency.LVL && GetCountRewardForAds((int)Currency.eCurrency.LVL) == -1) return;

        if (PlayerPrefs.GetInt("Ads_LimitUnixTime") <= CurUnixCount)
        {
            // Если игра запущена в редакторе, то выдаем награду для тестов.
            if (Application.isEditor)
            {
                AdsRewardMoney();
            }
            else
            {
                // Показываем видос и выдаем лут.
                AdsManager.Instance.ShowRewardedVideo(AdsRewardMoney);
            }
        }

        // Submenus close whether or not a video started.
        MI_Menu.Link.Store.HideAllSubMenu();
    }

    private void AdsRewardMoney()
    {
        int getMoney = GetCountRewardForAds(rewardForAdsType);

        if (getMoney == -1) return;

        // A value of 1 is taken as the level-point reward; any other value is DNA, raised to at
        // least 150.
        if (getMoney == 1)
        {
            _player.PlayerData.AddLVLPoints(getMoney);
            _player.PlayerData.AddReceiveLVLPoints(getMoney);
            int CurUnixCount = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
            // Starts the level-point cooldown that GetCountRewardForAds checks.
            PlayerPrefs.SetInt("Ads_LimitUnixTimeLVL",CurUnixCount);
        }
        else
        {
            if (getMoney < 150) getMoney = 150;

            _player.PlayerData.AddPlayerDNA(getMoney);

            int CurUnixCount = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

            // Starts the DNA cooldown; later rewards inside it drop to 500 and then 150.
            PlayerPrefs.SetInt("Ads_LimitUnixTime", CurUnixCount);
        }
    }

    /// <summary>
    /// Returns the reward for a currency, or -1 while the level-point cooldown runs. For DNA, once
    /// AdsRewardLimitTime minutes have passed it pays MaxRewardDNAForAds and clears Ads_LimitCount.
    /// Inside the cooldown it pays 500 while the count is at most 1 and 150 after that. Traced from
    /// a cleared state: max, then 500, then 150. Every DNA call raises the count.
    /// </summary>
    public int GetCountRewardForAds(int currencyID)
    {
        int result;

        int CurUnixCount = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

        if (currencyID == (int)Currency.eCurrency.DNA)
        {
            if (PlayerPrefs.GetInt("Ads_LimitUnixTime") + GameConstants.AdsRewardLimitTime*60 <= CurUnixCount)
            {
                result = GameConstants.MaxRewardDNAForAds;
                PlayerPrefs.DeleteKey("Ads_LimitCount");
            }
            else
            {
                if (PlayerPrefs.GetInt("Ads_LimitCount") <= 1)
                {
                    result = 500;
                }
                else
                {
                    result = 150;
                }
            }

            PlayerPrefs.SetInt("Ads_LimitCount", PlayerPrefs.GetInt("Ads_LimitCount") + 1);

            // The upper clamp runs first, so the result is 150 if MaxRewardDNAForAds is below 150.
            if (result > GameConstants.MaxRewardDNAForAds) result = GameConstants.MaxRewardDNAForAds;
            if (result < 150) result = 150;
        }
        else
        {
            if (PlayerPrefs.GetInt("Ads_LimitUnixTimeLVL") + GameConstants.AdsRewardLimitTime * 60 <= CurUnixCount)
            {
                result = 1;
            }
            else
            {
                result = -1;
            }
        }

        return result;
    }
}
