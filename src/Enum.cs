/*
 * Holds per-monster gameplay state: a freeze flag enum, ability ownership, selection and timing,
 * and timed buffs. Abilities keeps a single countdown in UsedAbility.Time. UseAbility sets it to
 * duration plus cooldown, and the ability counts as active while the time is above the cooldown,
 * with the remainder acting as the cooldown. Buffs keeps a flag and a timer per buff type, raises
 * GameInterfaceDelegates events on activation, on each tick and on deactivation, and clears a buff
 * once its timer runs out. Timers only advance when the owner calls Update, and player perks
 * lengthen durations and shorten cooldowns.
 */
using static Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class FreezeStatus
{
    public enum StatusType
    {
        UnFreezed,
        Freezed
    };
}

public class NowUsedAbility
{
    public Abilities.eType Type;
    /// <summary>
    /// Starts just above zero, and Update drains it to 0.
    /// </summary>
    public float Time = 0.01f;
}

public class Abilities 
{
    public enum eType
    {
        Strengthening,
        Acceleration,
        Double_DNA,
        Invulnerability
    }

    /// <summary>
    /// Cooldown and duration in seconds, indexed by the eType integer value, so their order must
    /// match eType.
    /// </summary>
    private static int[] AbilityInActiveTime = new int[4] { 50, 50, 40, 50 };
    private static int[] AbilityTimeOfAction = new int[4] { 6, 6, 10, 6 };

    public float AccelerationCoef = 1.4f;
    public float StrengtheningCoef = 2f;

    private Monster monster;

    /// <summary>
    /// Four entries, one per eType value.
    /// </summary>
    public static string[] Description = new string[4]
    {
        "使你的怪物伤害增加持续6秒",
        "让你的怪物加速持续6秒",
        "把你收集的DNA加倍",
        "使你的怪物防御增加"
    };

    /// <summary>
    /// Keyed by eType member names. GetName looks up ability.ToString(), so renaming a member
    /// without renaming its key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> dic = new Dictionary<string, string>()
    {
        {"Strengthening","强化伤害" },
        {"Acceleration","强化速度" },
        {"Double_DNA","双倍拾取" },
        {"Invulnerability","强化防御" }
    };

    public int[] AbilityStatus;
    public eType selectedAbility;
    public NowUsedAbility UsedAbility;

    public Abilities(Monster monster)
    {
        this.monster = monster;
        AbilityStatus = new int[EnumUtil.GetCountEnumElements<eType>()];
        UsedAbility = new NowUsedAbility();

        // Read once here, so later remote updates don't reach an existing instance.
        AccelerationCoef = RemoteSettings.GetFloat("Ability_AccelerationCoef", AccelerationCoef);
        StrengtheningCoef = RemoteSettings.GetFloat("Ability_StrengtheningCoef", StrengtheningCoef);
    }

    public string GetName(eType ability)
    {
        return dic[ability.ToString()];
    }

    /// <summary>
    /// For players, the perk reload reduction is subtracted with a floor of 1. Acceleration gives
    /// 50 - 15 = 35, and a reduction of 60 still leaves 1.
    /// </summary>
    public int GetInActiveTime(eType ability)
    {
        if (monster is Player)
        {
            Player player = (Player)monster;
            int t_time = AbilityInActiveTime[(int)ability] - player.Perks.GetLessAbilityReloadTime();
            if (t_time < 1)
            {
                t_time = 1;
            }
            return t_time;
        }
        return AbilityInActiveTime[(int)ability];
    }

    /// <summary>
    /// Double_DNA with the 5-second perk lasts 10 + 5 = 15.
    /// </summary>
    public int GetTimeOfAction(eType ability)
    {
        if (monster is Player)
        {
            Player player = (Player)monster;
            return AbilityTimeOfAction[(int)ability] + player.Perks.GetMoreAbilityDuration();
        }
        return AbilityTimeOfAction[(int)ability];
    }

    public void UpdateAbilitiesStatus()
    {
        if (monster is Player)
        {
            Player player = (Player)monster;
            PrefabsAbilities.Link.UpdateAbilitiesStatus(player);
        }
    }

    /// <summary>
    /// Active only during the first part of the combined countdown. Using Acceleration sets 6 + 50
    /// = 56, so it stays active while Time is above 50, which is for 6 seconds.
    /// </summary>
    public bool IsNowUsedAbility(eType abilType)
    {
        return (UsedAbility.Type == abilType) && (UsedAbility.Time > GetInActiveTime(abilType));
    }

    public void SelectAbility(eType Ability)
    {
        selectedAbility = Ability;
        if (monster is Player)
        {
            (monster as Player).PlayerData.SaveSelectAbility();
        }
    }

    public eType GetSelectedAbility()
    {
        return selectedAbility;
    }

    public void UseAbility(eType abilType)
    {
        UsedAbility.Type = abilType;
        UsedAbility.Time = GetTimeOfAction(abilType) + GetInActiveTime(abilType);
        DelegatesManager.OnPlayerUseAbility.Invoke();
    }

    /// <summary>
    /// Puts the countdown back to its starting value, ending both the active phase and the
    /// cooldown.
    /// </summary>
    public void ResetUsedAbility()
    {
        UsedAbility.Time = 0.01f;
    }

    /// <summary>
    /// Does nothing for non-players, or when DNA is below the cost from PrefabsAbilities at the
    /// ability's index. Otherwise it deducts the cost, grants the ability and plays the purchase
    /// sound.
    /// </summary>
    public void BuyAbility(eType Ability)
    {
        if (monster is Player)
        {
            Player player = (Player)monster;
            if (player.PlayerData.GetPlayerDNA() < PrefabsAbilities.Link.PoolAbilitiesData[(int)Ability].Cost)
            {
                return;
            }
            player.PlayerData.AddPlayerDNA(-PrefabsAbilities.Link.PoolAbilitiesData[(int)Ability].Cost);
            GiveAbility(Ability);

            AudioManager.Link.playShopBuy();
        }
    }

    /// <summary>
    /// Casts monster to Player without a check, so it is only valid on a player's Abilities. Marks
    /// the ability as owned, saves, then selects it.
    /// </summary>
    public void GiveAbility(eType Ability)
    {
        Player player = (Player)monster;
        AbilityStatus[(int)Ability] = 1;
        player.PlayerData.SavePlayerAbilities();
        SelectAbility(Ability);
        PrefabsAbilities.Link.UpdateAbilitiesStatus(player);
    }

    /// <summary>
    /// The countdown pauses outside the Game status and keeps running when there is no GameManager.
    /// A negative value left by the last subtraction is clamped to 0 on the following call.
    /// </summary>
    public void Update()
    {
        if(GameManager.Link != null && GameManager.Link.GetGameStatus() != GameManager.eGameStatus.Game)
        {
            return;
        }

        if (UsedAbility.Time > 0)
        {
            UsedAbility.Time -= Time.deltaTime;
        }
        else
        {
            if (UsedAbility.Time < 0f)
            {
                UsedAbility.Time = 0f;
            }
        }
    }
}

public class Buffs
{
    public enum BuffsTypes
    {
        BonusDNA, MulDNA, IncDamage, IncSpeed, GodMode, Deceleration, TakeDamage
    }
    /// <summary>
    /// Static, but reassigned by every constructor to the number of BuffsTypes values.
    /// </summary>
    public static int MAX_COUNT_BUFFS;
    /// <summary>
    /// BuffID flags and BuffActiveTimer run in parallel, indexed by the BuffsTypes integer.
    /// </summary>
    internal bool[] BuffID;
    internal float[] BuffActiveTimer;

    /// <summary>
    /// Default length in seconds when ActivateBuff gets -1. When the remote keys are absent, both
    /// values are reset to their defaults rather than kept.
    /// </summary>
    float BuffActiveDuration = GameConstants.defaultReloadBuffDuration;
    float BuffDecelerationFactor = 0.4f;
    Monster _monster;

    public Buffs(Monster monster)
    {
        MAX_COUNT_BUFFS = EnumUtil.GetCountEnumElements<BuffsTypes>();

        BuffID = new bool[MAX_COUNT_BUFFS];
        BuffActiveTimer = new float[MAX_COUNT_BUFFS];

        LoadRemoteSettings();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);

        _monster = monster;
    }

    /// <summary>
    /// Must be called when the monster goes away, or the static event keeps this instance alive.
    /// </summary>
    public void Destroy()
    {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);
    }

    private void LoadRemoteSettings()
    {
        BuffActiveDuration = RemoteSettings.GetFloat("BuffRock_BuffDuration", GameConstants.defaultReloadBuffDuration);
        BuffDecelerationFactor = RemoteSettings.GetFloat("BuffDeceleration_Factor", 0.4f);
    }

    public void DeActivateAllBuffs()
    {
        for (int i = 0; i < MAX_COUNT_BUFFS; i++)
        {
            if (BuffID[i])
            {
                DeActivateBuff(i);
            }
        }
    }

    public void ActivateBuff(BuffsTypes buffType, float activeDuration = -1f)
    {
        ActivateBuff((int)buffType, activeDuration);
    }

    /// <summary>
    /// Passing -1 uses BuffActiveDuration. Any other value, including 0, is taken as is, and a buff
    /// given 0 is switched off on the next Update.
    /// </summary>
    public void ActivateBuff(int buffID, float activeDuration = -1f)
    {
        if (_monster is Enemy)
        {
            // Enemies accept only Deceleration and TakeDamage.
            if (buffID != (int)BuffsTypes.Deceleration && buffID != (int)BuffsTypes.TakeDamage)
            {
                return;
            }
        }

        // BonusDNA is a one-time pickup. It sets no flag or timer and only raises the activation
        // event, which PlayerBuffs handles.
        if (buffID != (int)BuffsTypes.BonusDNA)
        {
            BuffID[buffID] = true;
            if (activeDuration == -1)
            {
                BuffActiveTimer[buffID] = BuffActiveDuration;
            }
            else
            {
                BuffActiveTimer[buffID] = activeDuration;
            }
        }

        GameInterfaceDelegates.OnBuffActivated?.Invoke(_monster, buffID);


        // Players get OnPlayerTakeBuffBonus for every buff other than Deceleration and TakeDamage,
        // BonusDNA included.
        if (_monster is Player)
        {
            if (buffID != (int)BuffsTypes.Deceleration && buffID != (int)BuffsTypes.TakeDamage)
            {
                DelegatesManager.OnPlayerTakeBuffBonus.Invoke();
            }
        }
    }

    public void DeActivateBuff(BuffsTypes buffType)
    {
        DeActivateBuff((int)buffType);
    }

    public void DeActivateBuff(int buffID)
    {
        BuffID[buffID] = false;
        BuffActiveTimer[buffID] = 0f;
        GameInterfaceDelegates.OnBuffDeactivated?.Invoke(_monster, buffID);
    }

    public bool IsBuffActive(BuffsTypes buffType)
    {
        if (BuffID[(int)buffType])
        {
            return true;
        }
        return false;
    }

    public bool IsBuffActive(int buffType)
    {
        return IsBuffActive((BuffsTypes)buffType); 
    }

    /// <summary>
    /// While a timer is positive it is reduced and reported with BuffActiveDuration as the total,
    /// even for a custom duration. Once it reaches 0, an active buff is switched off, which raises
    /// OnBuffDeactivated.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < MAX_COUNT_BUFFS; i++)
        {
            if (BuffActiveTimer[i] > 0)
            {
                BuffActiveTimer[i] -= Time.deltaTime;
                GameInterfaceDelegates.OnBuffUpdateTime?.Invoke(_monster, i, BuffActiveTimer[i], BuffActiveDuration);
            }
            else
            {
                if (BuffID[i])
                {
                    DeActivateBuff(i);
                }
            }
        }
    }

    /// <summary>
    /// Returns 0.4 by default while Deceleration is active, otherwise 1.
    /// </summary>
    public float GetSpeedScaleFactor()
    {
        float t_factor = 1f;
        if (IsBuffActive(BuffsTypes.Deceleration))
        {
            t_factor *= BuffDecelerationFactor;
        }
        return t_factor;
    }
}
