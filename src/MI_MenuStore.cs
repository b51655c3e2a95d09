using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Store screen: drum tabs for try-on and purchase, stat upgrades, and the sub-menus for missing
/// currency and exchange; listens to drum select, deselect and change events.
/// </summary>
public class MI_MenuStore : MonoBehaviour, IMenu
{
    public Player Player;

    public GameObject[] PlayerStoreCamera;
    public Transform parentForPlayer;
    public MI_StoreUI UI;
    public MI_StoreInfoDialog Dialog;
    public MI_StoreAds StoreAds;
    public MI_SubMenuInAppPurchase subPurchaseMenu;
    public MI_SubMenuInAppPurchase subInAppPurchases;
    /// <summary>
    /// Values double as indices into UI.PanelDrums and Player.Skin.TryOnSkinElement, and the first
    /// four are cast to MonsterSkin.eSkinElement, so the order must stay aligned with those.
    /// </summary>
    public enum eDrumTab
    {
        ForeLimbs,
        Body,
        HindLimbs,
        Misc,
        Abilities
    }
    public enum eInAppPurchaseMenu
    {
        Lootboxes,
        DNAOrLvlPoints
    }
    public eDrumTab ActualDrumTab = eDrumTab.ForeLimbs;
    public StoreDrum ActualDrum;
    public IDrumElement ActualWannaBuyElement;
    public ImproveParams.ImproveParamTypes ActualWannaBuyImproParams;

    /// <summary>
    /// Values index the SubMenu list, so its inspector order must match.
    /// </summary>
    public enum eSubMenu
    {
        NoEnoughMoney,
        InAppPurchase,
        CurrencyExchange
    }
    public List<GameObject> SubMenu = new List<GameObject>();

    private void Awake()
    {
        // Requires exactly one object tagged "Player" with a Player component in the scene when
        // this awakes.
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        // Регистрируем делегаты на изменения элементов внутри драма.
        GameInterfaceDelegates.OnDrumSelectedElement += OnDrumSelectedElement;
        // These static subscriptions are removed in OnDestroy; without that a destroyed store
        // would keep receiving drum events.
        GameInterfaceDelegates.OnDrumDeselectedElement += OnDrumDeselectedElement;
        GameInterfaceDelegates.OnDrumChangedElement += OnDrumChangedElement;
    }

    private void OnDestroy()
    {
        GameInterfaceDelegates.OnDrumSelectedElement -= OnDrumSelectedElement;
        GameInterfaceDelegates.OnDrumDeselectedElement -= OnDrumDeselectedElement;
        GameInterfaceDelegates.OnDrumChangedElement -= OnDrumChangedElement;
    }

    public void Show()
    {
        Debug.Log("MI_MenuStore==============>  " + gameObject.name);

        gameObject.SetActive(true);
        gameObject.transform.FindChild("SafeArea/TopPanel/LVLPoint/plus").gameObject.SetActive(false);
        gameObject.transform.FindChild("SafeArea/TopPanel/DNA/plus").gameObject.SetActive(false);
        if (MI_Menu.Link.player != null)
        {
            MI_Menu.Link.player.Skin.UpdateSkin(false);
        }
        foreach (GameObject gm in PlayerStoreCamera)
        {
            gm.SetActive(true);
        }
        UI.UpdateAllTextSkinParams();
        // The player model is reparented under the store anchor and reset to its local origin and
        // unit scale so it sits in front of the store cameras.
        Player.gameObject.transform.SetParent(parentForPlayer);
        Player.gameObject.transform.localPosition = Vector3.zero;
        Player.gameObject.transform.localScale = Vector3.one;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        HideStoreMonster();
    }

    /// <summary>
    /// Показывает выбранную панель скинов (драм). Скрывает предыдущую панель.
    /// </summary>
    /// <param name="tabID"> Индекс панели скинов. </param>
    public void ShowSkinPanelTab(int tabID)
    {
        // Clicking the tab that is already open and visible does nothing, so the current selection
        // is kept.
        if (ActualDrumTab == (eDrumTab)tabID && UI.PanelDrums[tabID].DrumTabPanel.activeSelf) return;

        HideAllSkinPanelTab();
        
        // Clear any try-on from the previous tab before the new panel is filled.
        DeselectActualDrumElement();

        UI.PanelDrums[tabID].DrumTabPanel.SetActive(true);
        UI.PanelDrums[tabID].DrumButton.sprite = UI.sprActiveButton;

        UI.FillDrums((eDrumTab)tabID);

        ActualDrumTab = (eDrumTab)tabID;

        UI.ResetSkinParamsImpactText();
        UI.SetButtonText("PLAY");

        // Активируем тултип для отображения описания способности.
        if (tabID == (int)MI_MenuStore.eDrumTab.Abilities)
            UI.AcceptTextAbilityDescription(UI.PanelDrums[tabID].Drum[0]);

        MI_Menu.Link.Store.UI.FillDrums((eDrumTab)tabID);
    }

    /// <summary>
    /// Скрывает все панели скинов (драмы).
    /// </summary>
    public void HideAllSkinPanelTab()
    {
        foreach (PanelDrums skinPanel in UI.PanelDrums)
        {
            skinPanel.DrumTabPanel.SetActive(false);
            skinPanel.DrumButton.sprite = UI.sprActiveInButton;
        }
    }

    /// <summary>
    /// Возвращает в игровое меню.
    /// </summary>
    public void BackToMenu()
    {
        // Restores the worn skin, dropping any try-on preview before leaving.
        Player.Skin.UpdateSkin(false);
        Hide();
        MI_Menu.Link.AllMenu[(int)MI_Menu.eMenu.Main].Show();

        if (ActualDrum != null)
        {
            ActualDrum.DeselectTryOnElement(ActualDrum.GetActualSelectElement());
        }
    }
    
    /// <summary>
    /// Обрабатывает нажатие на кнопку Играть или Купить.
    /// </summary>
    public void ClickOnBuyOrPlayButton()
    {
        // Если хотят купить способность.
        if (ActualDrumTab == eDrumTab.Abilities)
        {
            // Если в драме не выбран элемент или хотят купить уже одетый элемент.
            if (ActualDrum == null || ActualDrum.IsElementWeared(ActualDrum.GetActualSelectElement()))
            {
                BackToMenu();
                MI_Menu.Link.GameMode.Show();
                return;
            }

            // Если способность куплена, то одеваем её.
            if (ActualDrum.IsElementBought(ActualDrum.GetActualSelectElement()))
            {
                // The drum element index is cast straight to Abilities.eType, so drum order must
                // follow that enum.
                Player.Abilities.SelectAbility((Abilities.eType)ActualDrum.GetActualSelectElement());
                DeselectActualDrumElement();
            }
            else
            {
                // Если способность недоступна для покупки.
                if (!ActualDrum.IsElementAvailable(ActualDrum.GetActualSelectElement()))
                {
                    Dialog.Show("此功能不可用。请购买所有之前的技能来解锁它", (int)MI_StoreInfoDialog.eActualDialog.NotAvailable, false, true);
                    return;
                }

                // Ability price is the catalogue cost with no discount, unlike skins.
                AbilitiesElement CheckElement = PrefabsAbilities.Link.PoolAbilitiesData[ActualDrum.GetActualSelectElement()];

                // Если способнойсть уже анлокнулась.
                if (Player.Abilities.AbilityStatus[ActualDrum.GetActualSelectElement()] == (int)StoreDrum.eElementStatus.Bought) return;

                if (Player.PlayerData.GetPlayerDNA() >= CheckElement.Cost)
                {
                    ActualWannaBuyElement = CheckElement;

                    // ActualWannaBuyElement records what the purchase confirmation refers to.
                    Dialog.Show("你确定花费<color=#0180b5cc>" + ActualDrum.GetCostActualSelectedElement() + "</color> DNA购买这个技能吗？", (int)MI_StoreInfoDialog.eActualDialog.BuyElement, true, true);
                }
                else
                {
                    ShowNoEnoughMenu(CheckElement.Cost, (int)Currency.eCurrency.DNA);
                }
            }
            return;
        }
        
        // Или хотят купить скин.
        ActiveMonsterSkinElement TryOnElement = Player.Skin.TryOnSkinElement[(int)ActualDrumTab];

        // Если в драме не выбран элемент или хотят купить уже одетый элемент.
        if (TryOnElement.SkinIndex == -1 || ActualDrum == null || ActualDrum.IsElementWeared(ActualDrum.GetActualSelectElement()))
        {
            BackToMenu();
            MI_Menu.Link.GameMode.Show();
            return;
        }

        // Если скин куплен, то одеваем его.
        if (ActualDrum.IsElementBought(ActualDrum.GetActualSelectElement()))
        {
            PutOnSelectedElement(TryOnElement);
            UI.UpdateAllTextSkinParams();
        }
        else
        {
            if (!ActualDrum.IsElementAvailable(ActualDrum.GetActualSelectElement()))
            {
                Dialog.Show("此项目不可用。请购买所有之前的装备以解锁它", (int)MI_StoreInfoDialog.eActualDialog.NotAvailable, false, true);
                return;
            }

            MonsterSkinElement CheckElement = PrefabsMonsterSkin.Link.GetElement(TryOnElement.SkinCategory, TryOnElement.SkinType, (MonsterSkin.eSkinElement)ActualDrumTab, TryOnElement.SkinIndex);
            float DiscountForElement = Player.LootboxData.GetSkinElementDiscountMul(CheckElement.PartType, new ActiveMonsterSkinElement(CheckElement.Category, CheckElement.Type, CheckElement.Identifier));
            // Discount is a fraction of cost: cost 300 with a 0.25 discount gives 225, rounded to
            // the nearest int.
            int SkinPrice = Mathf.RoundToInt(CheckElement.Cost - CheckElement.Cost * DiscountForElement);

            // Если хватает денег для покупки.
            if (Player.PlayerData.GetPlayerDNA() >= SkinPrice)
            {
                ActualWannaBuyElement = CheckElement;

                Dialog.Show("你确定花费<color=#0180b5cc>" + SkinPrice + "</color>DNA购买这个装备吗？", (int)MI_StoreInfoDialog.eActualDialog.BuyElement, true, true);
            }
            else
            {
                ShowNoEnoughMenu(SkinPrice, (int)Currency.eCurrency.DNA);
            }
            return;
        }

        // Reached only after putting on an already bought skin.
        DeselectActualDrumElement();
    }
    
    /// <summary>
    /// Убирает выделение с изображаемого в данный момент скина.
    /// </summary>
    public void DeselectActualDrumElement()
    {
        if (ActualDrum == null) return;
        // Nothing to undo when no element is selected.
        if (!ActualDrum.IsSelectedAnyElement()) return;

        UI.FillDrums(ActualDrumTab);
        ActualDrum.DeselectTryOnElement(ActualDrum.GetActualSelectElement());
    }

    /// <summary>
    /// Одевает выбранный элемент в драме.
    /// </summary>
    /// <param name="element"> Примеряемый элемент скина. </param>
    private void PutOnSelectedElement(ActiveMonsterSkinElement element)
    {
        switch (ActualDrumTab)
        {
            case eDrumTab.ForeLimbs:
                Player.Skin.PutOnForeLimbs(element.SkinCategory, element.SkinType, element.SkinIndex, false);
                break;
            case eDrumTab.Body:
                Player.Skin.PutOnBody(element.SkinCategory, element.SkinType, element.SkinIndex, false);
                break;
            case eDrumTab.HindLimbs:
                Player.Skin.PutOnHindLimbs(element.SkinCategory, element.SkinType, element.SkinIndex, false);
                break;
            case eDrumTab.Misc:
                Player.Skin.PutOnMisc(element.SkinCategory, element.SkinType, element.SkinIndex, false);
                break;
        }
    }

    // Callback для событий вызванных драмом.

    /// <summary>
    /// Обрабатывает выделение элемента в драме.
    /// </summary>
    /// <param name="drum"> Драм, в котором выделили элемент. </param>
    internal void OnDrumSelectedElement(StoreDrum drum)
    {
        // Tracks whichever drum last selected an element; the buy button always works on this one.
        ActualDrum = drum;

        // Если это вкладка не способности, то выводим информацию о влиянии скина на параметры.
        if (ActualDrumTab != eDrumTab.Abilities)
            UI.AcceptTextSkinParamsImpact(drum);

        // Если выделенный элемент одет, то выводим текст на кнопке PLAY.
        if (drum.IsElementWeared(drum.GetActualSelectElement()))
        {
            UI.SetButtonText("PLAY");
            return;
        }

        // Если выделенный элемент куплен, то выводим соответствующий текст на кнопке.
        if (drum.dataElement[drum.GetActualSelectElement()].GetStatus() == StoreDrum.eElementStatus.Bought)
        {
            UI.SetButtonText("USE");
            return;
        }

        // Если выделенный элемент не куплен, то выводим соответствующий текст на кнопке.
        UI.SetButtonText("BUY");
    }

    /// <summary>
    /// Обрабатывает снятие выделения элемента в драме.
    /// </summary>
    /// <param name="drum"> Драм. </param>
    internal void OnDrumDeselectedElement(StoreDrum drum)
    {
        // Only the tracked drum clears the selection, so a deselect from another drum leaves it
        // alone.
        if (drum == ActualDrum)
        {
            ActualDrum = null;
            UI.SetButtonText("PLAY");
        }

        UI.ResetSkinParamsImpactText();
    }

    internal void OnDrumChangedElement(StoreDrum drum)
    {
        if (ActualDrumTab == eDrumTab.Abilities)
            UI.AcceptTextAbilityDescription(drum);
    }

    /// <summary>
    /// Делает активным выбранное подменю с вызываемым ID.
    /// </summary>
    /// <param name="menuID"> Идентификатор отображаемого подменю. </param>
    public void ShowSubMenu(eSubMenu menuID)
    {
        HideAllSubMenu();

        SubMenu[(int)menuID].SetActive(true);
        // Sub-menus overlay the store, so the monster cameras are turned off after HideAllSubMenu
        // turned them back on.
        HideStoreMonster();
    }

    public void ShowStoreMonster() 
    {
        foreach (GameObject gm in PlayerStoreCamera)
        {
            gm.SetActive(true);
        }
    }

    public void HideStoreMonster()
    {
        foreach (GameObject gm in PlayerStoreCamera)
        {
            gm.SetActive(false);
        }
    }

    /// <summary>
    /// currencyid is a Currency.eCurrency: DNA, or else level points; it also sets which currency a
    /// rewarded video pays out.
    /// </summary>
    public void ShowNoEnoughMenu(int needCost, int currencyid)
    {
        StoreAds.rewardForAdsType = currencyid;

        ShowSubMenu(eSubMenu.NoEnoughMoney);

        MI_StoreSub_NoEnoughMoney subMenuNoEnoughMoney = SubMenu[(int)eSubMenu.NoEnoughMoney].GetComponent<MI_StoreSub_NoEnoughMoney>();

        string ImageName;

        if (currencyid == (int)Currency.eCurrency.DNA)
        {
            ImageName = "DNAIcon";
        }
        else
        {
            ImageName = "LVLIcon";
        }

        // Скрываем кнопку покупки валюты и текст под ней.
        subMenuNoEnoughMoney.txtButtonPurchase.transform.parent.parent.FindChild("Info").gameObject.SetActive(false);
        subMenuNoEnoughMoney.txtButtonPurchase.transform.parent.gameObject.SetActive(false);

        // Скрываем кнопку "Смотреть видео".
        subMenuNoEnoughMoney.txtButtonWatchVideo.transform.parent.gameObject.SetActive(false);

        // Обновляем информацию о недостающем количестве.
        Helper.FindComponentInChildWithTag<TextMeshProUGUI>(SubMenu[(int)eSubMenu.NoEnoughMoney].transform, "TextCost").text =
            needCost + " <sprite name=" + ImageName + ">";
    }

    /// <summary>
    /// Int overload for UI button events, which cannot pass the enum.
    /// </summary>
    public void ShowSubMenu(int menuID)
    {
        ShowSubMenu((eSubMenu)menuID);
    }

    /// <summary>
    /// Скрывает все подменю.
    /// </summary>
    public void HideAllSubMenu()
    {
        // Cameras come back on here, so callers that open an overlay must hide them afterwards.
        foreach (GameObject gm in PlayerStoreCamera)
        {
            gm.SetActive(true);
        }

        foreach (GameObject gm in SubMenu)
        {
            gm.SetActive(false);
        }
    }

    /// <summary>
    /// typeID is cast to ImproveParams.ImproveParamTypes; the cost is in level points.
    /// </summary>
    public void ClickOnBuyImproveParams(int typeID)
    {
        // Если валюты на покупку не достаточно.
        if (Player.PlayerData.GetPlayerLVLPoints() < Player.ImproveParam.GetImproveParamCost(Player.ImproveParam.GetImproveParam((ImproveParams.ImproveParamTypes)typeID)))
        {
            ShowNoEnoughMenu(Player.ImproveParam.GetImproveParamCost(
                Player.ImproveParam.GetImproveParam((ImproveParams.ImproveParamTypes)typeID)), (int)Currency.eCurrency.LVL);

            return;
        }

        ActualWannaBuyImproParams = (ImproveParams.ImproveParamTypes)typeID;

        string TextImproParams = string.Empty;

        switch (ActualWannaBuyImproParams)
        {
            case ImproveParams.ImproveParamTypes.Speed:
                TextImproParams = "速度";
                break;
            case ImproveParams.ImproveParamTypes.Damage:
                TextImproParams = "伤害";
                break;
            case ImproveParams.ImproveParamTypes.MaxHealth:
                TextImproParams = "生命";
                break;
        }

        // Shown gain is the value at step 1 minus the value at step 0, rounded to one decimal.
        string DescrLabel = (System.Math.Round(Player.ImproveParam.GetImproveValue(ActualWannaBuyImproParams, -999, 1) - Player.ImproveParam.GetImproveValue(ActualWannaBuyImproParams, -999, 0), 1)).ToString() + string.Empty;

        Debug.Log("PlayerStoreCamera=======>   "+PlayerStoreCamera);
        Debug.Log("PlayerStoreCamera=======>11111   " + PlayerStoreCamera.Length);
        Dialog.Show("你确定要花费 <color=#0180b5cc>" + Player.ImproveParam.GetImproveParamCost(
                            Player.ImproveParam.GetImproveParam(
                                (ImproveParams.ImproveParamTypes)typeID))
                    + "</color>货币提高<color=#0180b5cc>" + DescrLabel + TextImproParams + "</color>吗？", (int)MI_StoreInfoDialog.eActualDialog.BuyImproveParams, true, true);
    }
    
    /// <summary>
    /// Возвращает информацию о влиянии скина на параметры игрока.
    /// </summary>
    /// <param name="data"> Редактируемый скин. </param>
    /// <returns> Значения влияния по каждому параметру или null для прочих частей. </returns>
    public int[] GetSkinElementImpacts(MonsterSkinElement data)
    {
        int[] value = new int[Helper.EnumUtil.GetCountEnumElements<MonsterSkin.ImpactParams>()];

        ActiveMonsterSkinElement FreeElement = new ActiveMonsterSkinElement(data.Category, data.Type, data.Identifier);

        switch (data.PartType)
        {
            case MonsterSkin.eSkinElement.ForeLimbs:
                for (int i = 0; i < value.Length; ++i)
                    value[i] = Player.Skin.GetImpactParam((MonsterSkin.ImpactParams)i, FreeElement, Player.Skin.GetBodyIndex(), Player.Skin.GetHindLimbsIndex());
                break;

            case MonsterSkin.eSkinElement.Body:
                for (int i = 0; i < value.Length; ++i)
                    value[i] = Player.Skin.GetImpactParam((MonsterSkin.ImpactParams)i, Player.Skin.GetForeLimbsIndex(), FreeElement, Player.Skin.GetHindLimbsIndex());
                break;

            case MonsterSkin.eSkinElement.HindLimbs:
                for (int i = 0; i < value.Length; ++i)
                    value[i] = Player.Skin.GetImpactParam((MonsterSkin.ImpactParams)i, Player.Skin.GetForeLimbsIndex(), Player.Skin.GetBodyIndex(), FreeElement);
                break;

            default:
                return null;
        }

        return value;
    }

    /// <summary>
    /// Посчитывает разницу в параметре, если будет новый параметр.
    /// </summary>
    /// <param name="type"> Тип параметра. </param>
    /// <param name="newParams"> Новое значенеие параметра. </param>
    /// <returns> Разница текущего и нового значения параметра. </returns>
    public float GetSkinElementDifferenceParams(ImproveParams.ImproveParamTypes type, int newParams)
    {
        float oldParams = Player.ImproveParam.GetImproveValue(type, -999f, 0);

        return Player.ImproveParam.GetImproveValue(type, newParams, 0) - oldParams;
    }

    /// <summary>
    /// Открывает меню магазина.
    /// </summary>
    public void OpenInAppPurchaseMenu(int tabID)
    {
        Debug.Log("MI_MenuStore.OpenInAppPurchaseMenu========>  "+ tabID);
        Show();
    }
}
