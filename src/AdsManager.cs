using System;
using UnityEngine;

/// <summary>
/// The game's ads: hands interstitials, rewarded videos and the banner on to the Android bridge
/// YAdsController. A rewarded video pays its reward when the bridge reports the video finished.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public enum AdType
    {
        Banner
    }

    public enum PeriodType
    {
        Session
    }

    public static AdsManager Instance { get; private set; }

    /// <summary>
    /// The reward of the video being shown; it is paid once.
    /// </summary>
    private Action _onRewarded;

    void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void ShowInterstitial()
    {
        YAdsController.ShowInsert(1, "插屏");
    }

    public void ShowRewardedVideo(Action onRewarded)
    {
        _onRewarded = onRewarded;
        YAdsController.ShowVideo(1, "激励视频");
    }

    public bool isRewardedAdsLoading()
    {
        return true;
    }

    public void DisableAds(AdType adType, PeriodType periodType, TimeSpan duration = default(TimeSpan))
    {
        if (adType == AdType.Banner)
        {
            YAdsController.CloseBanner();
        }
    }

    /// <summary>
    /// Called by YAdsController when the rewarded video was watched to the end.
    /// </summary>
    public void OnRewardedVideoCompleted()
    {
        Action reward = _onRewarded;
        _onRewarded = null;
        if (reward != null)
        {
            reward();
        }
        DelegatesManager.OnPlayerWatchedRewardedVideo();
    }
}
