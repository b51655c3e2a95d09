using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rank thresholds, perk descriptions and the sprites of the ranks screen. Kept across scene loads.
/// </summary>
public class RanksAndPerksManager : MonoBehaviour
{
    /// <summary>
    /// One perk level per rank; Perks.GiveAwardForPerk handles levels 0 to 6.
    /// </summary>
    public const int MAX_COUNT_RANKS = 7;
    public const int MAX_COUNT_PERKS = 7;

    [Serializable]
    public class StatusSprites
    {
        public Sprite Active;
        public Sprite Available;
        public Sprite InActive;
    }

    /// <summary>
    /// Sprites of one perk level, indexed by slot.
    /// </summary>
    [Serializable]
    public class SlotStatusSprites
    {
        public Sprite[] Active;
        public Sprite[] Available;
        public Sprite[] InActive;
    }

    /// <summary>
    /// The UI of one rank on the ranks screen: the rank, its two perk slots and the delimiters to the
    /// next rank.
    /// </summary>
    [Serializable]
    public class UIParents
    {
        [Serializable]
        public class UIElement
        {
            public Image Background;
            public Image Icon;
            public Text Text;
        }

        [Serializable]
        public class UIDelimiter
        {
            public Image Center;
            public Image Left;
            public Image Right;
        }

        public UIElement Rank;
        public UIElement[] Perks;
        public UIDelimiter Delimiter;
    }

    public StatusSprites sprRanksBack;
    public StatusSprites[] sprRanksIcon;
    public StatusSprites sprPerksBack;
    public SlotStatusSprites[] sprPerksIcon;
    public StatusSprites sprPerksDelimiters;

    /// <summary>
    /// Steps (rounds with every task done) from each rank to the next.
    /// </summary>
    public int[] StepsBetweenRanks;

    #region Link
    public static RanksAndPerksManager Link { get; private set; }

    void Awake()
    {
        if (Link)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion

    public int GetStepBetweenRanks(int rank)
    {
        return StepsBetweenRanks[Helper.Validation.ValidateValue(rank, StepsBetweenRanks.Length)];
    }

    /// <summary>
    /// What Perks.GiveAwardForPerk gives for that level and slot.
    /// </summary>
    public static string GetPerkDescription(int perkLevel, int perkSlot)
    {
        switch (perkLevel)
        {
            case 0:
                return "1000 DNA，1个货币和1个史诗战利品箱";
            case 1:
                return perkSlot == 0 ? "每小时多一个宝箱" : "5000 DNA";
            case 2:
                return perkSlot == 0 ? "经验+30%" : "所有有机装备优惠20%";
            case 3:
                return perkSlot == 0 ? "技能冷却时间减少15秒" : "技能持续时间增加5秒";
            case 4:
                return perkSlot == 0 ? "每个食物多1 DNA" : "所有机械装备优惠20%";
            case 5:
                return perkSlot == 0 ? "装备属性+20%" : "升级属性+10%";
            case 6:
                return perkSlot == 0 ? "速度+3" : "生命+100";
        }
        return string.Empty;
    }
}
