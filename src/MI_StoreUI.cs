/*
 * Store screen view layer. It shows the DNA and level-point totals, the level bar, and the drums
 * of skin elements or abilities for each tab, plus texts for parameter values and the change a
 * selected skin element would make. It reads all player state through MI_Menu.Link.Store and
 * refreshes its texts on GameInterfaceDelegates events, which are subscribed in Awake and removed
 * in OnDestroy. FillDrums loads a tab's drum data before UpdateDrumsElement sets that drum's
 * selection and visuals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Helper;

/// <summary>
/// One tab's panel, its tab button and its drums; MI_StoreUI.PanelDrums is indexed by the eDrumTab
/// value.
/// </summary>
[Serializable]
public class PanelDrums
{
    public GameObject DrumTabPanel;
    public Image DrumButton;
    public StoreDrum[] Drum;
}

public class MI_StoreUI : MonoBehaviour
{
    public Text DNACount;
    public Text LVLPointCount;

    public PanelDrums[] PanelDrums;

    public Sprite sprActiveButton;
    public Sprite sprActiveInButton;
    public Sprite sprBoughtElement;
    public Sprite sprAvailableElement;
    public Sprite sprUnAvailableElement;

    public Text[] txtSkinParams;
    public Text[] txtSkinParamsImpact;
    public Text txtBuyButton;
    public Text txtAbilityDesc;

    public Text txtLevel;
    public Image imgLevelBar;

    private void Awake()
    {
        // These subscriptions are removed in OnDestroy so that later events do not reach a
        // destroyed store UI.
        GameInterfaceDelegates.OnDNAUpdated += OnDNAUpdated;
        GameInterfaceDelegates.OnLVLUpdated += OnLVLUpdated;
        GameInterfaceDelegates.OnImproveParamsUpdate += OnImproveParamsUpdate;
    }

    private void Start()
    {
		Debug.Log ("MI_StoreUI=============>");
        OnDNAUpdated();
        OnLVLUpdated();
        ResetSkinParamsImpactText();
        UpdatePlayerLevelHud();
    }

    /// <summary>
    /// Fills the bar with the progress inside the current level, treating GetNeedExpForLevel as a
    /// running total. At level 2 with totals of 150 and 300 and 200 experience, the span is 150,
    /// progress is 150 - (300 - 200) = 50, and the bar is a third full. Level 0 uses its own total
    /// as the span.
    /// </summary>
    private void UpdatePlayerLevelHud()
    {
        int actualLevel = MI_Menu.Link.Store.Player.GetPlayerLevel();
        int needForLevel;
        if (actualLevel > 0)
            needForLevel = MI_Menu.Link.Store.Player.GetNeedExpForLevel(actualLevel) - MI_Menu.Link.Store.Player.GetNeedExpForLevel(actualLevel - 1);
        else
            needForLevel = MI_Menu.Link.Store.Player.GetNeedExpForLevel(actualLevel);

        float actualProgress = needForLevel - (MI_Menu.Link.Store.Player.GetNeedExpForLevel(actualLevel) - MI_Menu.Link.Store.Player.PlayerData.GetPlayerExp());
        imgLevelBar.fillAmount = actualProgress / needForLevel;
        txtLevel.text = actualLevel + string.Empty;
    }
    private void OnDestroy()
    {
        GameInterfaceDelegates.OnDNAUpdated -= OnDNAUpdated;
        GameInterfaceDelegates.OnLVLUpdated -= OnLVLUpdated;
        GameInterfaceDelegates.OnImproveParamsUpdate -= OnImproveParamsUpdate;
    }
    private void OnDNAUpdated()
    {
        if (MI_Menu.Link.Store.Player == null)
            return;

        DNACount.text = string.Empty + MI_Menu.Link.Store.Player.PlayerData.GetPlayerDNA();
    }
    private void OnLVLUpdated()
    {
        if (MI_Menu.Link.Store.Player == null)
            return;

        LVLPointCount.text = string.Empty + MI_Menu.Link.Store.Player.PlayerData.GetPlayerLVLPoints();
    }

    internal void FillDrums(MI_MenuStore.eDrumTab tab)
    {
        // The tab value is used directly as the array index and, for skin tabs, is cast to
        // eSkinElement, so both enums must keep the same order.
        PanelDrums panelDrum = PanelDrums[(int)tab];
        if (tab == MI_MenuStore.eDrumTab.ForeLimbs || tab == MI_MenuStore.eDrumTab.Body || tab == MI_MenuStore.eDrumTab.HindLimbs || tab == MI_MenuStore.eDrumTab.Misc)
        {
            for (int drumID = 0; drumID < panelDrum.Drum.Length; drumID++)
            {
                panelDrum.Drum[drumID].dataElement.Clear();
                // Each drum gathers the elements of its skin type from every category in category
                // order; the drum index is cast to eSkinType.
                for (int category = 0; category < GameConstants.FORM_COUNT_CATEGORIES; category++)
                {
                    panelDrum.Drum[drumID].dataElement.AddRange(MI_Menu.Link.Store.Player.Skin.GetMonsterSkinElements((MonsterSkin.eSkinElement)tab, (MonsterSkin.eSkinCategory)category, (MonsterSkin.eSkinType)drumID));
                }
                panelDrum.Drum[drumID].MaximumDrumElement = panelDrum.Drum[drumID].dataElement.Count;
                UpdateDrumsElement(tab, drumID);
            }
        }
        else if (tab == MI_MenuStore.eDrumTab.Abilities)
        {
            // Abilities fill only the first drum, and tabs not listed here leave their drums
            // untouched.
            int drumID = 0;
            panelDrum.Drum[drumID].dataElement.Clear();
            panelDrum.Drum[drumID].dataElement.AddRange(PrefabsAbilities.Link.GetMonsterAbilities());
            panelDrum.Drum[drumID].MaximumDrumElement = panelDrum.Drum[drumID].dataElement.Count;
            UpdateDrumsElement(tab, drumID);
        }
    }

    internal void UpdateDrumsElement(MI_MenuStore.eDrumTab tab, int drumID)
    {
        // The first worn element wins and stops the search. Until one is found, each bought
        // element moves the selection, so for bought, bought, worn the result is index 2, and with
        // nothing worn it is the last bought element. With nothing bought or worn, no selection is
        // set here.
        bool isSetSelection = false;
        for (int i = 0; i < PanelDrums[(int)tab].Drum[drumID].dataElement.Count; i++)
        {
            if (!isSetSelection)
            {
                if (PanelDrums[(int)tab].Drum[drumID].IsElementWeared(i))
                {
                    PanelDrums[(int)tab].Drum[drumID].SetActualSelectElement(i);
                    isSetSelection = true;
                }
                else if (PanelDrums[(int)tab].Drum[drumID].IsElementBought(i))
                {
                    PanelDrums[(int)tab].Drum[drumID].SetActualSelectElement(i);
                }
            }
        }
        // Sprites, per-element data and extra cell colours are applied only after the selection is
        // settled.
        PanelDrums[(int)tab].Drum[drumID].AcceptDrumSprites();
        for (int i = 0; i < PanelDrums[(int)tab].Drum[drumID].dataElement.Count; i++)
        {
            PanelDrums[(int)tab].Drum[drumID].UpdateElementData(i);
        }
        PanelDrums[(int)tab].Drum[drumID].SetColorAdditionalCells();
    }

    internal void AcceptTextAbilityDescription(StoreDrum drum)
    {
        Player player = MI_Menu.Link.Store.Player;
        int actualSelectElement = drum.GetActualSelectElement();

        // The selected drum index serves as both the ability enum value and the Description index,
        // so the abilities drum must follow that enum's order.
        txtAbilityDesc.text = "<color=#0180b5cc>" + player.Abilities.GetName((Abilities.eType)actualSelectElement) + "</color>" + "\n" + Abilities.Description[actualSelectElement];
    }

    internal void OnImproveParamsUpdate(ImproveParams.ImproveParamTypes type)
    {
        UpdateAllTextSkinParams();
    }

    internal void UpdateAllTextSkinParams()
    {
        Player player = MI_Menu.Link.Store.Player;

        // This relies on txtSkinParams having an entry for every ImproveParamTypes value. Values
        // are shown to one decimal, so 12.46 reads 12.5.
        for (int i = 0; i < EnumUtil.GetCountEnumElements<ImproveParams.ImproveParamTypes>(); i++)
        {
            float actualValue = player.Skin.GetActualTotalValue(i);
            txtSkinParams[i].text = string.Empty + System.Math.Round(actualValue, 1);
        }
    }
    internal void AcceptAllTextSkinParamsImpact()
    {
        foreach (StoreDrum stDrum in PanelDrums[(int)MI_Menu.Link.Store.ActualDrumTab].Drum)
        {
            AcceptTextSkinParamsImpact(stDrum);
        }
    }

    internal void AcceptTextSkinParamsImpact(StoreDrum drum)
    {
        int actualSelectElement = drum.GetActualSelectElement();
        // Ability drums hold no skin elements, so they leave the impact texts as they are, and so
        // do elements with no impact data.
        if (!(drum.dataElement[actualSelectElement] is MonsterSkinElement))
            return;

        MonsterSkinElement skinElement = (MonsterSkinElement)drum.dataElement[actualSelectElement];
        int[] impacts = MI_Menu.Link.Store.GetSkinElementImpacts(skinElement);
        if (impacts == null)
            return;

        float value;

        // impacts is indexed by MonsterSkin.ImpactParams while the texts use ImproveParamTypes; the two
        // are paired explicitly here.
        value = MI_Menu.Link.Store.GetSkinElementDifferenceParams(ImproveParams.ImproveParamTypes.MaxHealth, impacts[(int)MonsterSkin.ImpactParams.MaxHealth]);
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.MaxHealth], value);
        value = MI_Menu.Link.Store.GetSkinElementDifferenceParams(ImproveParams.ImproveParamTypes.Damage, impacts[(int)MonsterSkin.ImpactParams.Damage]);
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.Damage], value);
        value = MI_Menu.Link.Store.GetSkinElementDifferenceParams(ImproveParams.ImproveParamTypes.Speed, impacts[(int)MonsterSkin.ImpactParams.Speed]);
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.Speed], value);
    }

    internal void ResetSkinParamsImpactText()
    {
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.MaxHealth], 0);
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.Damage], 0);
        FormatSkinParamsImpactText(ref txtSkinParamsImpact[(int)ImproveParams.ImproveParamTypes.Speed], 0);
    }

    /// <summary>
    /// Zero hides the text. Positive values get a plus sign and green, negative ones keep their
    /// minus and turn red, so 2.34 shows +2.3.
    /// </summary>
    public void FormatSkinParamsImpactText(ref Text textComponent, float value)
    {
        if (value == 0)
        {
            textComponent.gameObject.SetActive(false);
            return;
        }
        else if (value > 0)
        {
            textComponent.gameObject.SetActive(true);
            textComponent.text = "+" + System.Math.Round(value, 1);
            textComponent.color = new Color(83f / 255, 191f / 255, 45f / 255);
        }
        else
        {
            textComponent.gameObject.SetActive(true);
            textComponent.text = System.Math.Round(value, 1) + string.Empty;
            textComponent.color = new Color(240f / 255, 78f / 255, 78f / 255);
        }
    }
    internal void SetButtonText(string text)
    {
        txtBuyButton.text = text;
    }
}
