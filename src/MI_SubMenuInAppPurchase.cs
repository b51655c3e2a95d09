/*
 * In-app purchase menu of the store. It switches tab panels, shows the summed stat impact of
 * configured skin sets, starts skin-set purchases and grants the contents of sets and starter
 * packs. A skin-set purchase goes straight to IAPManager unless the player already owns part of
 * the set; in that case Dialog asks first and performs the same purchase on accept. The Give
 * methods add skin elements to the player, raise OnPlayerBoughtSkinElement for each one and then
 * refill the store drums of the current tab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MI_SubMenuInAppPurchase : MonoBehaviour
{
    /// <summary>
    /// Display config for one skin set: the skin it refers to and the texts that show its first
    /// three impact totals.
    /// </summary>
    [System.Serializable]
    public class IAPSets
    {
        public ActiveMonsterSkinElement Identifier;
        public Text[] ImpactParams;
    }

    /// <summary>
    /// Contents of one starter pack: a skin whose Organic elements up to its index are granted,
    /// plus DNA, level points and a number of Type3 lootboxes.
    /// </summary>
    [System.Serializable]
    public class IAPStarterPack
    {
        public ActiveMonsterSkinElement Skin;
        public int DNA;
        public int LVLPoints;
        public int RareLootboxes;
    }

    public static MI_SubMenuInAppPurchase Link { get; private set; }

    public IAP.InAppManager IAPManager;
    public MI_IAPDialog Dialog;

    public GameObject[] objButtonNoAds;

    public GameObject[] objTabs;

    public IAPSets[] IAPSetsSettings = null;
    public IAPStarterPack[] IAPStarterPackSettings = null;

    void Awake()
    {
        Link = this;
    }

    public void Show(int tabID)
    {
        Debug.Log("MI_SubMenuInAppPurchase=============>");
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);


        // Store sub-menus are hidden only while the store itself is active.
        if (MI_Menu.Link.Store.gameObject.activeSelf)
        {
            MI_Menu.Link.Store.HideAllSubMenu();
        }
    }

    public void ClickOnTab(int tabID)
    {
        // Out-of-range tab IDs are ignored, and the current tab stays visible.
        if (tabID < 0 || tabID >= objTabs.Length)
            return;
       

        for (int i = 0; i < objTabs.Length; i++)
        {
            objTabs[i].SetActive(false);
        }
        objTabs[tabID].SetActive(true);

        // Opening tab 2 recomputes the impact texts of sets 0, 1 and 2, so IAPSetsSettings must
        // hold at least three entries.
        if (tabID == 2)
        {
            UpdateSkinImpacts(0);
            UpdateSkinImpacts(1);
            UpdateSkinImpacts(2);
        }
    }

    /// <summary>
    /// Sums the stat difference per impact parameter over every skin part of the set. One
    /// MonsterSkinElement is reused and refilled for each part index. The store returns raw impact
    /// values for that part, and each one is converted by GetSkinElementDifferenceParams and added
    /// into finalParams. Only the first three totals are written, so each set needs three
    /// ImpactParams texts.
    /// </summary>
    public void UpdateSkinImpacts(int setID)
    {
        MonsterSkinElement element = new MonsterSkinElement();
        float[] finalParams = new float[Helper.EnumUtil.GetCountEnumElements<MonsterSkin.ImpactParams>()];

        for (int iElementType = 0; iElementType < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.ImpactParams>(); iElementType++)
        {
            element.PartType = (MonsterSkin.eSkinElement)iElementType;
            element.Category = IAPSetsSettings[setID].Identifier.SkinCategory;
            element.Type = IAPSetsSettings[setID].Identifier.SkinType;
            element.Identifier = IAPSetsSettings[setID].Identifier.SkinIndex;

            int[] paramValues = MI_Menu.Link.Store.GetSkinElementImpacts(element);

            for (int iEffectType = 0; iEffectType < finalParams.Length; iEffectType++)
            {
                float effect = MI_Menu.Link.Store.GetSkinElementDifferenceParams(
                    (ImproveParams.ImproveParamTypes)iEffectType, paramValues[iEffectType]);

                finalParams[iEffectType] += effect;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            MI_Menu.Link.Store.UI.FormatSkinParamsImpactText(ref IAPSetsSettings[setID].ImpactParams[i],
                finalParams[i]);
        }
    }

    /// <summary>
    /// Grants elements of the set's skin type for every category from 0 up to and including the
    /// set's category, and every index from 0 up to and including its SkinIndex. For example,
    /// category value 1 with SkinIndex 2 gives 2 × 3 category and index pairs.
    /// </summary>
    public void GiveIAPSet(int setID)
    {
        Player player = MI_Menu.Link.player;
        for (int j = 0; j <= (int)IAPSetsSettings[setID].Identifier.SkinCategory; j++)
        {
            for (int i = 0; i <= IAPSetsSettings[setID].Identifier.SkinIndex; i++)
            {
                // The bound stops one short of the enum count, so the last eSkinElement member is
                // not granted here.
                for (int elementId = 0; elementId < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>() - 1; elementId++)
                {
                    MonsterSkinElement skin = PrefabsMonsterSkin.Link.GetElement(
                    (MonsterSkin.eSkinCategory)j,
                        IAPSetsSettings[setID].Identifier.SkinType,
                    (MonsterSkin.eSkinElement)elementId, i);

                    player.Skin.GiveSkinElement(skin);
                    DelegatesManager.OnPlayerBoughtSkinElement(skin);
                }
            }
        }
        // Refills the drums of the store's current drum tab after all grants are done.
        MI_Menu.Link.Store.UI.FillDrums(MI_Menu.Link.Store.ActualDrumTab);
    }

    /// <summary>
    /// Grants the same elements as GiveIAPSet, limited to the Organic category. It then adds the
    /// pack's DNA, level points and RareLootboxes count of Type3 lootboxes.
    /// </summary>
    public void GiveIAPStarterPack(int packid)
    {
        Player player = MI_Menu.Link.player;
        for (int i = 0; i <= IAPStarterPackSettings[packid].Skin.SkinIndex; i++)
        {
            for (int elementId = 0; elementId < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>() - 1; elementId++)
            {
                MonsterSkinElement skin = PrefabsMonsterSkin.Link.GetElement(
                    MonsterSkin.eSkinCategory.Organic,
                    IAPStarterPackSettings[packid].Skin.SkinType,
                    (MonsterSkin.eSkinElement)elementId, i);

                player.Skin.GiveSkinElement(skin);
                DelegatesManager.OnPlayerBoughtSkinElement(skin);
            }
        }

        player.PlayerData.AddPlayerDNA(IAPStarterPackSettings[packid].DNA);
        player.PlayerData.AddLVLPoints(IAPStarterPackSettings[packid].LVLPoints);
        player.LootboxData.Give(LootboxManager.eType.Type3, IAPStarterPackSettings[packid].RareLootboxes);
        MI_Menu.Link.Store.UI.FillDrums(MI_Menu.Link.Store.ActualDrumTab);
    }

    /// <summary>
    /// Checks every part kind of the set's exact skin (category, type and index). If even one part
    /// is already bought, the purchase goes through Dialog with PurchaseID = setID. Otherwise
    /// product pSkinSet[setID, 0] is bought at once and the menus close.
    /// </summary>
    public void BuySkinSet(int setID)
    {
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        bool isSkinPartBought = false;
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>(); i++)
        {
            if (player.Skin.IsElementBought((MonsterSkin.eSkinElement)i, IAPSetsSettings[setID].Identifier.SkinCategory,
                IAPSetsSettings[setID].Identifier.SkinType, IAPSetsSettings[setID].Identifier.SkinIndex))
            {
                isSkinPartBought = true;
            }
        }

        if (isSkinPartBought)
        {
            Dialog.PurchaseID = setID;
            Dialog.Show("You already have one or more parts of this set. Do you want to purchase it anyway?", (int)MI_IAPDialog.eActualDialog.SkinSets);
        }
        else
        {
            IAPManager.BuyProductID(IAP.InAppManager.pSkinSet[setID, 0]);

            gameObject.SetActive(false);
            if (MI_Menu.Link.Store != null)
            {
                MI_Menu.Link.Store.HideAllSubMenu();
            }
        }
    }

    /// <summary>
    /// Hides the no-ads buttons in the Premium version and shows them in every other version.
    /// </summary>
    public void ButtonNoAdsStatus()
    {
        if (VersionControl.Version == VersionControl.eVersion.Premium)
        {
            for (int i = 0; i < objButtonNoAds.Length; i++)
            {
                objButtonNoAds[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < objButtonNoAds.Length; i++)
            {
                objButtonNoAds[i].SetActive(true);
            }
        }
    }
}
