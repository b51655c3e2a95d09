/*
 * Every value lives in PlayerPrefs under fixed string keys, and the Player passed to the
 * constructor is both the source for the Save methods and the target for loading. The Add methods
 * read the stored value, add to it and write through the matching Set method, so the update events
 * fire. LoadFirstStartData seeds the start kit once, then copies skins, upgrades, abilities, perks
 * and rank back into the player. It reads the player's Skin, Perks, Ranks, ImproveParam and
 * Abilities, so those must already exist when it runs.
 */
using UnityEngine;

/// <summary>
/// The player's wallet (DNA and level points), experience and saved progress, all stored in
/// PlayerPrefs. Changes of the wallet raise OnDNAUpdated and OnLVLUpdated.
/// </summary>
public class PlayerData
{
    #region Fields
    /// <summary>
    /// The Player whose level, skin, perks, ranks, upgrades and abilities every save reads and
    /// every load fills.
    /// </summary>
    private Player player;
    #endregion

    // Constructors
    #region Constructors
    public PlayerData(Player player)
    {
        this.player = player;
    }
    #endregion

    #region Wallet
    public int GetPlayerDNA()
    {
        return PlayerPrefs.GetInt("Data_DNA");
    }

    /// <summary>
    /// A negative value spends DNA.
    /// </summary>
    public void AddPlayerDNA(int value)
    {
        // Read, add, write: with 500 stored, AddPlayerDNA(-200) stores 300 and raises OnDNAUpdated
        // through SetPlayerDNA. A missing key reads as 0.
        SetPlayerDNA(GetPlayerDNA() + value);
    }

    public void SetPlayerDNA(int value)
    {
        PlayerPrefs.SetInt("Data_DNA", value);
        // The null check means that with no subscriber the value is only written.
        if (GameInterfaceDelegates.OnDNAUpdated != null)
            GameInterfaceDelegates.OnDNAUpdated();
    }

    public int GetPlayerLVLPoints()
    {
        return PlayerPrefs.GetInt("Data_LVLPoints");
    }

    /// <summary>
    /// A negative value spends level points.
    /// </summary>
    public void AddLVLPoints(int value)
    {
        SetPlayerLVLPoints(GetPlayerLVLPoints() + value);
    }

    public void SetPlayerLVLPoints(int value)
    {
        PlayerPrefs.SetInt("Data_LVLPoints", value);
        if (GameInterfaceDelegates.OnLVLUpdated != null)
            GameInterfaceDelegates.OnLVLUpdated();
    }

    /// <summary>
    /// Level points received over the whole game; spending does not lower it.
    /// </summary>
    public void AddReceiveLVLPoints(int value)
    {
        // Unlike SetPlayerLVLPoints, this raises no update event.
        PlayerPrefs.SetInt("Data_ReceivedLVLPoints", GetReceivedLVLPoints() + value);
    }

    public int GetReceivedLVLPoints()
    {
        return PlayerPrefs.GetInt("Data_ReceivedLVLPoints");
    }

    public int GetPlayerExp()
    {
        return PlayerPrefs.GetInt("Data_Exp");
    }

    /// <summary>
    /// Returns true when the experience raises the player's level.
    /// </summary>
    public bool AddPlayerExp(int value)
    {
        // The level is taken before the write and compared after it, so the result depends on how
        // Player derives the level from Data_Exp.
        int oldLevel = player.GetPlayerLevel();
        PlayerPrefs.SetInt("Data_Exp", GetPlayerExp() + value);
        return player.GetPlayerLevel() > oldLevel;
    }
    #endregion

    #region Save
    public void SaveActualSkinElement(MonsterSkin.eSkinElement partType, ActiveMonsterSkinElement element)
    {
        // Each worn part takes three keys built from the part's enum name,
        // "SkinActual_<part>_Cat", "_Type" and "_Index". LoadSkin reads the same three keys.
        PlayerPrefs.SetInt("SkinActual_" + partType + "_Cat", (int)element.SkinCategory);
        PlayerPrefs.SetInt("SkinActual_" + partType + "_Type", (int)element.SkinType);
        PlayerPrefs.SetInt("SkinActual_" + partType + "_Index", element.SkinIndex);
    }

    /// <summary>
    /// Marks a part as bought.
    /// </summary>
    public void SaveSkinElement(MonsterSkinElement element)
    {
        PlayerPrefs.SetInt(FormatSkinBoughtPrefsName(element.PartType, element.Category, element.Type, element.Identifier), 1);
    }

    public void SavePerks(int perkLevel)
    {
        // Each call saves one level's row of SelectedPerks, one key per slot; the slot count is
        // the array's second dimension.
        for (int slot = 0; slot < player.Perks.SelectedPerks.GetLength(1); slot++)
        {
            PlayerPrefs.SetInt("Perks_" + perkLevel + "_" + slot, player.Perks.SelectedPerks[perkLevel, slot]);
        }
    }

    public void SaveRanks(int rank, int step)
    {
        PlayerPrefs.SetInt("Ranks_Rank", rank);
        PlayerPrefs.SetInt("Ranks_Step", step);
    }

    public void SavePlayerImproveParams()
    {
        foreach (ImproveParams.ImproveParamTypes type in System.Enum.GetValues(typeof(ImproveParams.ImproveParamTypes)))
        {
            PlayerPrefs.SetInt("Improve_" + type, player.ImproveParam.GetImproveParam(type));
        }
    }

    public void SavePlayerAbilities()
    {
        for (int i = 0; i < player.Abilities.AbilityStatus.Length; i++)
        {
            // The key uses the enum name of index i, so AbilityStatus[i] must line up with
            // Abilities.eType value i. The loader reads the same keys.
            PlayerPrefs.SetInt("Ability_" + (Abilities.eType)i, player.Abilities.AbilityStatus[i]);
        }
    }

    public void SaveSelectAbility()
    {
        PlayerPrefs.SetInt("Ability_Selected", (int)player.Abilities.GetSelectedAbility());
    }

    private string FormatSkinBoughtPrefsName(MonsterSkin.eSkinElement partType, MonsterSkin.eSkinCategory category, MonsterSkin.eSkinType type, int index)
    {
        // The save and LoadSkin both build their keys here, so a bought flag is found only if
        // part, category, type and identifier all match.
        return "SkinBought_" + partType + "_" + category + "_" + type + "_" + index;
    }
    #endregion

    #region Load
    /// <summary>
    /// On the first start (FirstStart not 1) gives the start kit, worn and owned; then puts every
    /// saved part, upgrade, ability, perk and rank back into the player.
    /// </summary>
    public void LoadFirstStartData()
    {
        if (PlayerPrefs.GetInt("FirstStart") != 1)
        {
            // The flag is written before the kit, so this branch runs once per save.
            PlayerPrefs.SetInt("FirstStart", 1);
            for (int part = 0; part < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>(); part++)
            {
                // For each part, the start kit element is marked bought and also saved as the worn
                // element.
                MonsterSkinElement element = PrefabsMonsterSkin.Link.GetStartKitElement((MonsterSkin.eSkinElement)part);
                SaveSkinElement(element);
                SaveActualSkinElement(element.PartType, new ActiveMonsterSkinElement(element.Category, element.Type, element.Identifier));
            }
        }

        LoadSkin();

        foreach (ImproveParams.ImproveParamTypes type in System.Enum.GetValues(typeof(ImproveParams.ImproveParamTypes)))
        {
            // An upgrade that was never saved loads as 0.
            player.ImproveParam.ImproveParam[type] = PlayerPrefs.GetInt("Improve_" + type);
        }

        for (int i = 0; i < player.Abilities.AbilityStatus.Length; i++)
        {
            player.Abilities.AbilityStatus[i] = PlayerPrefs.GetInt("Ability_" + (Abilities.eType)i);
        }
        player.Abilities.selectedAbility = (Abilities.eType)PlayerPrefs.GetInt("Ability_Selected");
        // This runs after both the statuses and the selected ability are set.
        player.Abilities.UpdateAbilitiesStatus();

        // Perks are read before the rank, because SetRank opens the rank's perks and saves them.
        for (int level = 0; level < player.Perks.SelectedPerks.GetLength(0); level++)
        {
            for (int slot = 0; slot < player.Perks.SelectedPerks.GetLength(1); slot++)
            {
                player.Perks.SelectedPerks[level, slot] = PlayerPrefs.GetInt("Perks_" + level + "_" + slot);
            }
        }

        player.Ranks.SetRank(PlayerPrefs.GetInt("Ranks_Rank"));
        // The rank is set before its step; the false is passed on to SetStep as given.
        player.Ranks.SetStep(PlayerPrefs.GetInt("Ranks_Step"), false);
    }

    /// <summary>
    /// The bought state lives on the shared catalogue, so every part is set from the save.
    /// </summary>
    private void LoadSkin()
    {
        foreach (MonsterSkinCategory category in PrefabsMonsterSkin.Link.Skin)
        {
            foreach (MonsterSkinTypeElement type in category.TypeElement)
            {
                foreach (MonsterSkinElement[] parts in new[] { type.ForeLimbs, type.Body, type.HindLimbs, type.Misc })
                {
                    foreach (MonsterSkinElement element in parts)
                    {
                        // Only a stored 1 counts as bought. Every other part is set back to None,
                        // which clears any state left on the shared catalogue.
                        bool bought = PlayerPrefs.GetInt(FormatSkinBoughtPrefsName(element.PartType, element.Category, element.Type, element.Identifier)) == 1;
                        element.Status = bought ? MonsterSkinElement.eElementStatus.Bought : MonsterSkinElement.eElementStatus.None;
                    }
                }
            }
        }

        for (int part = 0; part < player.Skin.ActiveSkinElement.Length; part++)
        {
            MonsterSkin.eSkinElement partType = (MonsterSkin.eSkinElement)part;
            // The part index is cast to eSkinElement to rebuild the keys, so ActiveSkinElement's
            // order must follow that enum.
            player.Skin.ActiveSkinElement[part] = new ActiveMonsterSkinElement(
                (MonsterSkin.eSkinCategory)PlayerPrefs.GetInt("SkinActual_" + partType + "_Cat"),
                (MonsterSkin.eSkinType)PlayerPrefs.GetInt("SkinActual_" + partType + "_Type"),
                PlayerPrefs.GetInt("SkinActual_" + partType + "_Index"));
        }
    }
    #endregion
}
