/*
 * Holds per-player perk state and applies perk rewards. SelectedPerks has one row per perk level
 * and two slots, each 0 while locked, 1 once opened and 2 once chosen. OpenLevel unlocks both
 * slots of a level, SelectPerk chooses one, and GiveAwardForPerk grants its reward. Most rewards
 * are PlayerPrefs keys that the getters below read back as bonuses for abilities, stats,
 * experience and chests, so each key name must match between the setter and its getter.
 */
using static Helper;
using UnityEngine;

public class Perks 
{
    private Player _player;
    public int[,] SelectedPerks = new int[RanksAndPerksManager.MAX_COUNT_PERKS, 2];

    public Perks(Player player)
    {
        _player = player;
     }

    /// <summary>
    /// Returns without change for a missing player or data, an index past the table, or a slot
    /// already opened or chosen, so a chosen slot is never set back to 1.
    /// </summary>
    public void OpenPerk(int perkLevel, int perkSlot)
    {
        if (_player == null || _player.PlayerData == null)
        {
            return;
        }

        if(perkLevel >= SelectedPerks.GetLength(0))
        {
            return;
        }
        if (perkSlot >= SelectedPerks.GetLength(1))
        {
            return;
        }

        if (SelectedPerks[perkLevel, perkSlot] > 0)
        {
            return;
        }

        SelectedPerks[perkLevel, perkSlot] = 1;
        _player.PlayerData.SavePerks(perkLevel);
    }

    public void OpenLevel(int perkLevel) 
    {
        if(_player == null)
        {
            return;
        }

        for(int i = 0; i< SelectedPerks.GetLength(1); i++)
        {
            OpenPerk(perkLevel, i);
        }
    }

    /// <summary>
    /// Only one slot per level can be selected, and only once: reselecting the same slot is
    /// refused like the other one.
    /// </summary>
    public void SelectPerk(int perkLevel, int perkSlot)
    {
        // A slot that is still locked can't be chosen. The loop over two slots matches the table's
        // second dimension of 2.
        if (SelectedPerks[perkLevel, perkSlot] == 0)
        {
            return;
        }

        for (int i = 0; i < 2; i++)
        {
            if(SelectedPerks[perkLevel, i] == 2)
            {
                return;
            }
        }

        // The reward is given before the state is stored and saved.
        GiveAwardForPerk(perkLevel, perkSlot);

        SelectedPerks[perkLevel, perkSlot] = 2;
        _player.PlayerData.SavePerks(perkLevel);
    }

    /// <summary>
    /// Level 0 gives the same reward whichever slot is passed, and levels above 6 give nothing.
    /// Rewards stored in PlayerPrefs feed the getters: level 3 slot 0 stores 15, which Abilities
    /// subtracts from each cooldown.
    /// </summary>
    public void GiveAwardForPerk(int perkLevel, int perkSlot)
    {
        switch (perkLevel)
        {
            case 0:
                _player.PlayerData.AddPlayerDNA(1000);
                _player.PlayerData.AddLVLPoints(1);
                _player.LootboxData.Give(LootboxManager.eType.Type3);
                break;
            case 1:
                if (perkSlot == 0)
                { 
                    PlayerPrefs.SetInt("Ranks_AdditionalChest", 1);
                }
                else if(perkSlot == 1)
                {
                    _player.PlayerData.AddPlayerDNA(5000);
                }
                break;
            case 2:
                if (perkSlot == 0)
                {
                    PlayerPrefs.SetFloat("Ranks_BoostExp", 0.3f);
                }
                else if (perkSlot == 1)
                {
                    GiveDiscountAllItems(MonsterSkin.eSkinCategory.Organic);
                }
                break;
            case 3:
                if (perkSlot == 0)
                {
                    PlayerPrefs.SetInt("Ranks_AbilReloadTimeLess", 15);
                }
                else if (perkSlot == 1)
                {
                    PlayerPrefs.SetInt("Ranks_AbilDurationMore", 5);
                }
                break;
            case 4:
                if (perkSlot == 0)
                {
                    PlayerPrefs.SetInt("Ranks_BonusDnaForFood", 1);
                }
                else if (perkSlot == 1)
                {
                    GiveDiscountAllItems(MonsterSkin.eSkinCategory.Mechanic);
                }
                break;
            case 5:
                if (perkSlot == 0)
                {
                    PlayerPrefs.SetInt("Ranks_IncreaseSkinParams", 1);
                }
                else if (perkSlot == 1)
                {
                    PlayerPrefs.SetInt("Ranks_IncreaseParams", 1);
                }
                break;
            case 6:
                if (perkSlot == 0)
                {
                    PlayerPrefs.SetInt("Ranks_OnceSpeedIncrease", 3);
                }
                else if (perkSlot == 1)
                {
                    PlayerPrefs.SetInt("Ranks_OnceHealthIncrease", 100);
                }
                break;
        }
    }

    public int GetOnceSpeedInc()
    {
        return PlayerPrefs.GetInt("Ranks_OnceSpeedIncrease", 0);
    }
    public int GetOnceMaxHealthInc()
    {
        return PlayerPrefs.GetInt("Ranks_OnceHealthIncrease", 0);
    }

    /// <summary>
    /// A missing key reads as 0, so the 1.1 multiplier applies only after the level 5 slot 1
    /// reward.
    /// </summary>
    public float GetIncreaseParams()
    {
        if (PlayerPrefs.GetInt("Ranks_IncreaseParams") == 1)
        {
            return 1.1f;
        }
        return 1f;
    }

    /// <summary>
    /// Returns 1.2 only after the level 5 slot 0 reward.
    /// </summary>
    public float GetIncreaseSkinParams()
    {
        if (PlayerPrefs.GetInt("Ranks_IncreaseSkinParams") == 1)
        {
            return 1.2f;
        }
        return 1f;
    }

    public int GetBonusForFood()
    {
        return PlayerPrefs.GetInt("Ranks_BonusDnaForFood", 0);
    }

    public int GetLessAbilityReloadTime()
    {
        return PlayerPrefs.GetInt("Ranks_AbilReloadTimeLess", 0);
    }

    public int GetMoreAbilityDuration()
    {
        return PlayerPrefs.GetInt("Ranks_AbilDurationMore", 0);
    }

    /// <summary>
    /// Adds a discount of 2 to every index of every type in the category, for each element kind
    /// except the last enum value.
    /// </summary>
    void GiveDiscountAllItems(MonsterSkin.eSkinCategory cat)
    {
        for (int t_element = 0; t_element < EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>() - 1; t_element++)
        {
            for (int t_type = 0; t_type < EnumUtil.GetCountEnumElements<MonsterSkin.eSkinType>(); t_type++)
            {
                for (int i = 0; i < GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE; i++)
                {
                    ActiveMonsterSkinElement activeMonsterSkinElement = new ActiveMonsterSkinElement(cat, (MonsterSkin.eSkinType)t_type, i);
                    _player.LootboxData.AddSkinElementDiscount((MonsterSkin.eSkinElement)t_element, activeMonsterSkinElement, 2);
                }
            }
        }
    }

    /// <summary>
    /// With the stored 0.3 the multiplier is 1.3, and with no key it stays 1.
    /// </summary>
    public float GetExpBoostMultiplier()
    {
        float t_multiplier = 1f;

        if (PlayerPrefs.GetFloat("Ranks_BoostExp") > 0)
        {
            t_multiplier += PlayerPrefs.GetFloat("Ranks_BoostExp");
        }

        return t_multiplier;
    }

    public bool IsHaveAdditionalChest()
    {
        if (PlayerPrefs.GetInt("Ranks_AdditionalChest") == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
