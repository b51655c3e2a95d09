using UnityEngine;

/// <summary>
/// One bonus chest a day: the time of the next one is kept in PlayerPrefs.
/// </summary>
public class DailyRewardController : MonoBehaviour
{
    public const int RewardPeriod = 86400;

    public static DailyRewardController Instance { get; private set; }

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

    public bool CanRewardNow()
    {
        return TimeManager.GetUnixTime() >= PlayerPrefs.GetInt("DailyReward_NextTime");
    }

    public void ResetNextRewardTime()
    {
        PlayerPrefs.SetInt("DailyReward_NextTime", TimeManager.GetUnixTime() + RewardPeriod);
    }
}
