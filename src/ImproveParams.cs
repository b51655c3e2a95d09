/*
 * Tracks per-monster upgrade levels for damage, maximum health and speed, and turns them into a
 * stat bonus. Levels live in ImproveParam, and every change goes through SetImproveParam so that
 * the update event fires and a player's levels are saved. GetImproveValue combines remote base
 * values and coefficients, the current skin's impact and player perks into a bonus over the base
 * value. GetImproveParamCost prices an upgrade from the current level.
 */
using static Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImproveParams
{
    public static float ImproveParamSpeedCoef = 1.03f;
    public static float ImproveParamHealthCoef = 1.05f;
    public static float ImproveParamDamageCoef = 1.05f;

    public enum ImproveParamTypes
    {
        Damage,
        MaxHealth,
        Speed
    }

    Monster monster;

    internal Dictionary<ImproveParamTypes, int> ImproveParam;
    internal float AbilityCoef;

    int CountLevelsToIncreaseCostImproveParams = 5;

    /// <summary>
    /// Seeds every ImproveParamTypes value with level 0, so GetImproveParam never misses a key.
    /// </summary>
    public ImproveParams(Monster monster)
    {
        this.monster = monster;

        ImproveParam = new Dictionary<ImproveParamTypes, int>();

        foreach (ImproveParamTypes t_type in Enum.GetValues(typeof(ImproveParamTypes)))
        {
            ImproveParam.Add(t_type, 0);
        }

        HandleRemoteUpdate();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    /// <summary>
    /// Must be called when the monster goes away, or the static event keeps this instance alive.
    /// </summary>
    public void Destroy()
    {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    private void HandleRemoteUpdate()
    {
        CountLevelsToIncreaseCostImproveParams = RemoteSettings.GetInt("Store_CountLvlToIncCostImproveParams", CountLevelsToIncreaseCostImproveParams);
    }

    /// <summary>
    /// Goes through SetImproveParam, so the event and the save also happen for relative changes.
    /// </summary>
    public void AddImproveParam(ImproveParamTypes type, int value)
    {
        SetImproveParam(type, GetImproveParam(type) + value);
    }

    public void SetImproveParam(ImproveParamTypes type, int value)
    {
        ImproveParam[type] = value;
        GameInterfaceDelegates.OnImproveParamsUpdate?.Invoke(type);
        if (monster is Player)
        {
            Player player = (Player)monster;
            player.PlayerData.SavePlayerImproveParams();
        }
    }

    public int GetImproveParam(ImproveParamTypes type)
    {
        return ImproveParam[type];
    }

    public float GetBasicValueForImprove(ImproveParamTypes type)
    {
        float result = 0f;
        switch (type)
        {
            case ImproveParamTypes.Damage:
                result = RemoteSettingsMonster.Link.GetBasicDamage();
                break;
            case ImproveParamTypes.Speed:
                result = RemoteSettingsMonster.Link.GetBasicSpeed();
                break;
            case ImproveParamTypes.MaxHealth:
                result = RemoteSettingsMonster.Link.GetBasicMaxHealth();
                break;
        }
        return result;
    }

    /// <summary>
    /// A skinParams of -999 means the impact is read from the monster's current fore limbs, body
    /// and hind limbs, and addToImproveParam previews levels without storing them. Speed grows
    /// linearly with the level, while damage and health grow by powerCoef raised to the level, and
    /// the return value subtracts the base. Damage with base 100, no skin impact, power 1.05, level
    /// 2 and no perks gives 100 × 1.1025 = 110.25, returned as 10.25.
    /// </summary>
    public float GetImproveValue(ImproveParamTypes type, float skinParams = -999f, int addToImproveParam = 0)
    {
        float result = 0f;
        float baseValue = 100;
        float progressValue = skinParams;
        float powerCoef = 1f;
        float normalizedCoef = 1f;

        float playerParamsMultiplier = 1f;
        float playerSkinMultiplier = 1f;
        float onceIncrease = 0f;

        switch (type)
        {
            case ImproveParamTypes.Damage:
                baseValue = RemoteSettingsMonster.Link.GetBasicDamage();
                powerCoef = RemoteSettingsMonster.Link.GetDamageFormulaCoef();
                normalizedCoef = RemoteSettingsMonster.Link.GetDamageNormalizedCoef();
                if (progressValue == -999)
                {
                    progressValue = monster.Skin.GetImpactParam(MonsterSkin.ImpactParams.Damage, monster.Skin.GetForeLimbsIndex(), monster.Skin.GetBodyIndex(), monster.Skin.GetHindLimbsIndex());
                }
                break;

            case ImproveParamTypes.Speed:
                baseValue = RemoteSettingsMonster.Link.GetBasicSpeed();
                powerCoef = RemoteSettingsMonster.Link.GetSpeedFormulaCoef();
                normalizedCoef = RemoteSettingsMonster.Link.GetSpeedNormalizedCoef();
                if (progressValue == -999)
                {
                    progressValue = monster.Skin.GetImpactParam(MonsterSkin.ImpactParams.Speed, monster.Skin.GetForeLimbsIndex(), monster.Skin.GetBodyIndex(), monster.Skin.GetHindLimbsIndex());
                }
                break;
            case ImproveParamTypes.MaxHealth:
                baseValue = RemoteSettingsMonster.Link.GetBasicMaxHealth();
                powerCoef = RemoteSettingsMonster.Link.GetMaxHealthFormulaCoef();
                normalizedCoef = RemoteSettingsMonster.Link.GetMaxHealthNormalizedCoef();
                if (progressValue == -999)
                {
                    progressValue = monster.Skin.GetImpactParam(MonsterSkin.ImpactParams.MaxHealth, monster.Skin.GetForeLimbsIndex(), monster.Skin.GetBodyIndex(), monster.Skin.GetHindLimbsIndex());
                }
                break;
        }

        // Perk multipliers stay 1 for non-players. For damage and health, playerParamsMultiplier
        // also scales the base, so at level 0 with the 1.1 perk a base of 100 yields a bonus of
        // 10.
        if (monster is Player)
        {
            Player player = (Player)monster;
            playerParamsMultiplier = player.Perks.GetIncreaseParams();
            playerSkinMultiplier = player.Perks.GetIncreaseSkinParams();

            // Damage gets no one-off increase, and health takes one only when the stored perk
            // value is positive.
            if ((type == ImproveParamTypes.MaxHealth) && (player.Perks.GetOnceMaxHealthInc() > 0))
            {
                onceIncrease = player.Perks.GetOnceMaxHealthInc();
            }
            else if (type == ImproveParamTypes.Speed)
            {
                onceIncrease = player.Perks.GetOnceSpeedInc();
            }
        }

        if (type == ImproveParamTypes.Speed)
        {
            result = baseValue + normalizedCoef * progressValue * playerSkinMultiplier + powerCoef * (GetImproveParam(type) + addToImproveParam) * playerParamsMultiplier + onceIncrease;
        }

        else if (type == ImproveParamTypes.Damage || type == ImproveParamTypes.MaxHealth)
        {
            result = ((baseValue + (normalizedCoef * progressValue) * playerSkinMultiplier) * Mathf.Pow(powerCoef, GetImproveParam(type) + addToImproveParam)) * playerParamsMultiplier + onceIncrease;
        }
        return result - baseValue;
    }

    /// <summary>
    /// One point per started block of levels: with 5 levels per block, levels 0 to 4 cost 1, levels
    /// 5 to 9 cost 2 and level 12 costs 3.
    /// </summary>
    public int GetImproveParamCost(int actualLevel)
    {
        return Mathf.FloorToInt((float)actualLevel / CountLevelsToIncreaseCostImproveParams) + 1;
    }
}
