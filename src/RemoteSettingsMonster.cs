/*
 * Keeps the monster balance values used by other code: base stats, formula coefficients, the
 * experience multiplier and the enemy bite frequency, plus the per-skin-piece impacts written into
 * PrefabsMonsterSkin. HandleRemoteUpdate reads them all from RemoteSettings once at Start and
 * again on each RemoteSettings.Updated event. The getters simply return whatever was last read.
 * Skin values arrive as flat integer lists, which FillSkinParam spreads over the category, type
 * and element grid.
 */
using UnityEngine;

public class RemoteSettingsMonster : MonoBehaviour
{
    /// <summary>
    /// Fields start at these defaults; each remote read falls back to the current value, so a
    /// missing key keeps the previous value.
    /// </summary>
    public float NextLevelExpMultiplier = 3.0f;
    float enemyBitesFrequency;
    private float _BasicSpeed = 7f;
    private float _SpeedFormulaCoef = 0.15f;
    private float _SpeedNormalizedCoef = 0.07f;
    private float _BasicDamage = 20f;
    private float _DamageFormulaCoef = 1.05f;
    private float _DamageNormalizedCoef = 0.2f;
    private float _BasicMaxHealth = 100f;
    private float _MaxHealthFormulaCoef = 1.05f;
    private float _MaxHealthNormalizedCoef = 1f;
    public static RemoteSettingsMonster Link { get; private set; }

    private void Awake()
    {
        Link = this;
    }

    // Use this for initialization
    void Start()
    {
        ReadData();
    }

    public void ReadData()
    {
        // Called once directly so current values apply at Start, then again on every later update
        // event.
        HandleRemoteUpdate();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void OnDestroy()
    {
        // A fresh delegate for the same instance method compares equal to the one added, so this
        // removes the subscription made in ReadData.
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void HandleRemoteUpdate()
    {
        FillSkinParam("SkinParam_BodyDamage", MonsterSkin.eSkinElement.Body);
        FillSkinParam("SkinParam_BodyHealth", MonsterSkin.eSkinElement.Body);
        FillSkinParam("SkinParam_BodySpeed", MonsterSkin.eSkinElement.Body);
        FillSkinParam("SkinParam_BodyCost", MonsterSkin.eSkinElement.Body);
        FillSkinParam("SkinParam_ForeLimbsDamage", MonsterSkin.eSkinElement.ForeLimbs);
        FillSkinParam("SkinParam_ForeLimbsHealth", MonsterSkin.eSkinElement.ForeLimbs);
        FillSkinParam("SkinParam_ForeLimbsSpeed", MonsterSkin.eSkinElement.ForeLimbs);
        FillSkinParam("SkinParam_ForeLimbsCost", MonsterSkin.eSkinElement.ForeLimbs);
        FillSkinParam("SkinParam_HindLimbsDamage", MonsterSkin.eSkinElement.HindLimbs);
        FillSkinParam("SkinParam_HindLimbsHealth", MonsterSkin.eSkinElement.HindLimbs);
        FillSkinParam("SkinParam_HindLimbsSpeed", MonsterSkin.eSkinElement.HindLimbs);
        FillSkinParam("SkinParam_HindLimbsCost", MonsterSkin.eSkinElement.HindLimbs);
        FillSkinParam("SkinParam_MiscCost", MonsterSkin.eSkinElement.Misc);

        _BasicDamage = RemoteSettings.GetFloat("Monster_BasicDamage", _BasicDamage);
        _BasicSpeed = RemoteSettings.GetFloat("Monster_BasicSpeed", _BasicSpeed);
        _BasicMaxHealth = RemoteSettings.GetFloat("Monster_BasicMaxHealth", _BasicMaxHealth);
        _DamageFormulaCoef = RemoteSettings.GetFloat("Monster_DamageFormulaCoef", _DamageFormulaCoef);
        _DamageNormalizedCoef = RemoteSettings.GetFloat("Monster_DamageNormalizedCoef", _DamageNormalizedCoef);
        _SpeedFormulaCoef = RemoteSettings.GetFloat("Monster_SpeedFormulaCoef", _SpeedFormulaCoef);
        _SpeedNormalizedCoef = RemoteSettings.GetFloat("Monster_SpeedNormalizedCoef", _SpeedNormalizedCoef);
        _MaxHealthFormulaCoef = RemoteSettings.GetFloat("Monster_MaxHealthFormulaCoef", _MaxHealthFormulaCoef);
        _MaxHealthNormalizedCoef = RemoteSettings.GetFloat("Monster_MaxHealthNormalizedCoef", _MaxHealthNormalizedCoef);
        NextLevelExpMultiplier = RemoteSettings.GetFloat("Monster_ExpToNextLevelMul", NextLevelExpMultiplier);
        // Read without a fallback, so when the key is absent the value becomes the library's
        // default rather than keeping the earlier one.
        enemyBitesFrequency = RemoteSettings.GetFloat("enemyBitesFrequency");
    }

    /// <summary>
    /// The key's substring picks the field: "Damage", then "Health", then "Speed", then "Cost",
    /// checked in that order, and for Misc only "Cost" is written. Each integer in the list fills
    /// the next slot in the grid.
    /// </summary>
    void FillSkinParam(string stringData, MonsterSkin.eSkinElement typeElement)
    {
        // The remote string is turned into integers by Helper.ReadDataFromStringToInt; an empty
        // list leaves every slot as it was.
        int[] balanceData = Helper.ReadDataFromStringToInt(RemoteSettings.GetString(stringData));

        var iCategory = 0;
        var iType = 0;
        var iIndex = 0;
        for (var i = 0; i < balanceData.Length; i++)
        {
            // Values past the total number of grid slots (categories times types times elements)
            // are ignored rather than written.
            if (i >= GameConstants.FORM_COUNT_CATEGORIES * GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE * GameConstants.FORM_COUNT_TYPES_IN_CATEGORY)
                break;

            if (typeElement == MonsterSkin.eSkinElement.ForeLimbs)
            {
                if (stringData.Contains("Damage"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].ForeLimbs[iIndex].DamageImpact = balanceData[i];
                }
                else if (stringData.Contains("Health"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].ForeLimbs[iIndex].MaxHealthImpact = balanceData[i];
                }
                else if (stringData.Contains("Speed"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].ForeLimbs[iIndex].SpeedImpact = balanceData[i];
                }
                else if (stringData.Contains("Cost"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].ForeLimbs[iIndex].Cost = balanceData[i];
                }
            }
            else if (typeElement == MonsterSkin.eSkinElement.Body)
            {
                if (stringData.Contains("Damage"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].Body[iIndex].DamageImpact = balanceData[i];
                }
                else if (stringData.Contains("Health"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].Body[iIndex].MaxHealthImpact = balanceData[i];
                }
                else if (stringData.Contains("Speed"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].Body[iIndex].SpeedImpact = balanceData[i];
                }
                else if (stringData.Contains("Cost"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].Body[iIndex].Cost = balanceData[i];
                }
            }
            else if (typeElement == MonsterSkin.eSkinElement.HindLimbs)
            {
                if (stringData.Contains("Damage"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].HindLimbs[iIndex].DamageImpact = balanceData[i];
                }
                else if (stringData.Contains("Health"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].HindLimbs[iIndex].MaxHealthImpact = balanceData[i];
                }
                else if (stringData.Contains("Speed"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].HindLimbs[iIndex].SpeedImpact = balanceData[i];
                }
                else if (stringData.Contains("Cost"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].HindLimbs[iIndex].Cost = balanceData[i];
                }
            }
            else if (typeElement == MonsterSkin.eSkinElement.Misc)
            {
                if (stringData.Contains("Cost"))
                {
                    PrefabsMonsterSkin.Link.Skin[iCategory].TypeElement[iType].Misc[iIndex].Cost = balanceData[i];
                }
            }

            // The element index advances fastest, then type, then category. With 4 elements per
            // type and 3 types per category, i = 13 lands at category 1, type 0, index 1.
            iIndex++;
            if (iIndex == GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE)
            {
                iType++;
                iIndex = 0;
            }
            if (iType == GameConstants.FORM_COUNT_TYPES_IN_CATEGORY)
            {
                iCategory++;
                iType = 0;
                iIndex = 0;
            }
        }
    }

    public float GetBasicSpeed()
    {
        return _BasicSpeed;
    }

    public float GetSpeedFormulaCoef()
    {
        return _SpeedFormulaCoef;
    }

    public float GetSpeedNormalizedCoef()
    {
        return _SpeedNormalizedCoef;
    }

    public float GetBasicDamage()
    {
        return _BasicDamage;
    }

    public float GetDamageFormulaCoef()
    {
        return _DamageFormulaCoef;
    }

    public float GetDamageNormalizedCoef()
    {
        return _DamageNormalizedCoef;
    }

    public float GetBasicMaxHealth()
    {
        return _BasicMaxHealth;
    }

    public float GetMaxHealthFormulaCoef()
    {
        return _MaxHealthFormulaCoef;
    }

    public float GetMaxHealthNormalizedCoef()
    {
        return _MaxHealthNormalizedCoef;
    }

    public float GetEnemyBitesFrequency()
    {
        return enemyBitesFrequency;
    }
}
