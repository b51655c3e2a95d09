using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс, представляющий модельку монстра.
/// Каждая модель собрана из 4 элементов - передние коньечности, тело, задние конечности и MISC
/// </summary>
public class MonsterSkin
{
    /// <summary>
    /// Креатура внутри модельки (у нас это либо игрок, либо враг)
    /// </summary>
    private Monster _monster;

    /// <summary>
    /// SkinnedMeshRenderer для тела монстра
    /// </summary>
    public SkinnedMeshRenderer Body;

    /// <summary>
    /// SkinnedMeshRenderer для передних конечностей монстра
    /// </summary>
    public SkinnedMeshRenderer ForeLimbs;

    /// <summary>
    /// SkinnedMeshRenderer для задних конечностей монстра
    /// </summary>
    public SkinnedMeshRenderer HindLimbs;

    /// <summary>
    /// SkinnedMeshRenderer для MISC элемента монстра
    /// </summary>
    public SkinnedMeshRenderer Misc;

    /// <summary>
    /// Текущий выбраный скин
    /// </summary>
    public ActiveMonsterSkinElement[] ActiveSkinElement = new ActiveMonsterSkinElement[Helper.EnumUtil.GetCountEnumElements<eSkinElement>()];
    

    /// <summary>
    /// Примерочная - через неё производим показ элементов в примерочной (когда наводим на элемент в окне выбора)
    /// </summary>
    public ActiveMonsterSkinElement[] TryOnSkinElement = new ActiveMonsterSkinElement[Helper.EnumUtil.GetCountEnumElements<eSkinElement>()];


    /// <summary>
    /// конструктор класса
    /// </summary>
    /// <param name="monster">Внутренний монстр</param>
    public MonsterSkin(Monster monster)
    {
        // Each part renderer is found by child tag, so the monster prefab needs children tagged
        // Skin_Body, Skin_ForeLimbs, Skin_HindLimbs and Skin_Misc, or the matching PutOn method
        // has no renderer to assign.
        Body = Helper.FindComponentInChildWithTag<SkinnedMeshRenderer>(monster.gameObject.transform, "Skin_Body");
        ForeLimbs = Helper.FindComponentInChildWithTag<SkinnedMeshRenderer>(monster.gameObject.transform, "Skin_ForeLimbs");
        HindLimbs = Helper.FindComponentInChildWithTag<SkinnedMeshRenderer>(monster.gameObject.transform, "Skin_HindLimbs");
        Misc = Helper.FindComponentInChildWithTag<SkinnedMeshRenderer>(monster.gameObject.transform, "Skin_Misc");

        // Both arrays are sized by the eSkinElement count, and the slot order follows that enum,
        // so reordering the enum moves every part to another slot.
        for (int i = 0; i < ActiveSkinElement.Length; i++)
        {
            ActiveSkinElement[i] = new ActiveMonsterSkinElement();
            TryOnSkinElement[i] = new ActiveMonsterSkinElement();
            // SkinIndex -1 marks a try-on slot as empty. UpdateSkin(true) relies on this to fall
            // back to the worn part.
            TryOnSkinElement[i].SkinIndex = -1;
        }

        // _monster is set last, after the arrays are ready, so the later Player checks see a
        // complete object.
        _monster = monster;        
    }

    /// <summary>
    /// Метод для одевания выбранного элемента на передние конечности
    /// </summary>
    /// <param name="formCategory">Категория элемента(см. enum eSkinCategory)</param>
    /// <param name="formType">Тип элемента в категории(см. enum eSkinType)</param>
    /// <param name="elementIndex">Идентификатор элемента в типе (0 - GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE)</param>
    /// <param name="isTryOn">Примерочная (если false - то одеваем внешний вид на монстра, если true - то на примерочную)</param>
    public void PutOnForeLimbs(eSkinCategory formCategory, eSkinType formType, int elementIndex, bool isTryOn = false)
    {
        // An out-of-range element index falls back to 0, the first element of the type. Category
        // and type are not range-checked here and must already be valid.
        if (elementIndex < 0 || elementIndex >= PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].ForeLimbs.Length)
        elementIndex = 0;

        // Only the shared mesh and material are swapped, so the bones of the existing
        // SkinnedMeshRenderer are reused for the new part.
        ForeLimbs.sharedMesh = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].ForeLimbs[elementIndex].Mesh;
        ForeLimbs.sharedMaterial = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].ForeLimbs[elementIndex].Material;

        // A try-on changes only what is shown. The worn selection in ActiveSkinElement stays as it
        // was.
        if (!isTryOn)
        {
            ActiveSkinElement[(int)eSkinElement.ForeLimbs].SkinCategory = formCategory;
            ActiveSkinElement[(int)eSkinElement.ForeLimbs].SkinType = formType;
            ActiveSkinElement[(int)eSkinElement.ForeLimbs].SkinIndex = elementIndex;
        }

        /* если это хозяин модельки - то сохранить в дату изменения */        
        if (_monster is Player)
        {
            // The worn part is saved only for the player, and only when PlayerData exists. Try-on
            // state is recorded only for the player, so enemies can show a preview but keep no
            // record of it.
            if (!isTryOn)
            {
                Player player = (Player) _monster;
                if (player.PlayerData != null)                
                player.PlayerData.SaveActualSkinElement(eSkinElement.ForeLimbs, ActiveSkinElement[(int)eSkinElement.ForeLimbs]);
            }
            else
            {
                TryOnSkinElement[(int)eSkinElement.ForeLimbs].SkinCategory = formCategory;
                TryOnSkinElement[(int)eSkinElement.ForeLimbs].SkinType = formType;
                TryOnSkinElement[(int)eSkinElement.ForeLimbs].SkinIndex = elementIndex;
            }
        }        
    }

    /// <summary>
    /// Метод для одевания выбранного элемента на тело
    /// </summary>
    /// <param name="formCategory">Категория элемента(см. enum eSkinCategory)</param>
    /// <param name="formType">Тип элемента в категории(см. enum eSkinType)</param>
    /// <param name="elementIndex">Идентификатор элемента в типе (0 - GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE)</param>
    /// /// <param name="isTryOn">Примерочная (если false - то одеваем внешний вид на монстра, если true - то на примерочную)</param>
    public void PutOnBody(eSkinCategory formCategory, eSkinType formType, int elementIndex, bool isTryOn = false)
    {
        // Same fallback as the fore limbs: a bad index becomes 0.
        if (elementIndex < 0 || elementIndex >= PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Body.Length)
        elementIndex = 0;

        Body.sharedMesh = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Body[elementIndex].Mesh;
        Body.sharedMaterial = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Body[elementIndex].Material;

        if (!isTryOn)
        {
            ActiveSkinElement[(int)eSkinElement.Body].SkinCategory = formCategory;
            ActiveSkinElement[(int)eSkinElement.Body].SkinType = formType;
            ActiveSkinElement[(int)eSkinElement.Body].SkinIndex = elementIndex;
        }


        /* если это хозяин модельки - то сохранить в дату изменения */                
        if (_monster is Player)
        {
            if (!isTryOn)
            {
                Player player = (Player)_monster;
                if (player.PlayerData != null)
                player.PlayerData.SaveActualSkinElement(eSkinElement.Body, ActiveSkinElement[(int)eSkinElement.Body]);
            }
            else
            {
                TryOnSkinElement[(int)eSkinElement.Body].SkinCategory = formCategory;
                TryOnSkinElement[(int)eSkinElement.Body].SkinType = formType;
                TryOnSkinElement[(int)eSkinElement.Body].SkinIndex = elementIndex;
            }
        }
    }

    /// <summary>
    /// Метод для одевания (применения) выбранного элемента в MISC
    /// </summary>
    /// <param name="formCategory">Категория элемента(см. enum eSkinCategory)</param>
    /// <param name="formType">Тип элемента в категории(см. enum eSkinType)</param>
    /// <param name="elementIndex">Идентификатор элемента в типе (0 - GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE)</param>
    /// /// <param name="isTryOn">Примерочная (если false - то одеваем внешний вид на монстра, если true - то на примерочную)</param>
    public void PutOnMisc(eSkinCategory formCategory, eSkinType formType, int elementIndex, bool isTryOn = false)
    {
        // Same fallback as the other parts: a bad index becomes 0.
        if (elementIndex < 0 || elementIndex >= PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Misc.Length)
        elementIndex = 0;

        Misc.sharedMesh = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Misc[elementIndex].Mesh;
        Misc.sharedMaterial = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].Misc[elementIndex].Material;

        if (!isTryOn)
        {
            ActiveSkinElement[(int)eSkinElement.Misc].SkinCategory = formCategory;
            ActiveSkinElement[(int)eSkinElement.Misc].SkinType = formType;
            ActiveSkinElement[(int)eSkinElement.Misc].SkinIndex = elementIndex;
        }

        /* если это хозяин модельки - то сохранить в дату изменения */
        if (_monster is Player)
        {
            if (!isTryOn)
            {
                Player player = (Player)_monster;
                if (player.PlayerData != null)
                player.PlayerData.SaveActualSkinElement(eSkinElement.Misc, ActiveSkinElement[(int)eSkinElement.Misc]);
            }
            else
            {
                TryOnSkinElement[(int)eSkinElement.Misc].SkinCategory = formCategory;
                TryOnSkinElement[(int)eSkinElement.Misc].SkinType = formType;
                TryOnSkinElement[(int)eSkinElement.Misc].SkinIndex = elementIndex;
            }
        }
    }


    /// <summary>
    /// Метод для одевания выбранного элемента на заднии конечности
    /// </summary>
    /// <param name="formCategory">Категория элемента(см. enum eSkinCategory)</param>
    /// <param name="formType">Тип элемента в категории(см. enum eSkinType)</param>
    /// <param name="elementIndex">Идентификатор элемента в типе (0 - GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE)</param>
    /// /// <param name="isTryOn">Примерочная (если false - то одеваем внешний вид на монстра, если true - то на примерочную)</param>
    public void PutOnHindLimbs(eSkinCategory formCategory, eSkinType formType, int elementIndex, bool isTryOn = false)
    {
        // Same fallback as the other parts: a bad index becomes 0.
        if (elementIndex < 0 || elementIndex >= PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].HindLimbs.Length)
        elementIndex = 0;

        HindLimbs.sharedMesh = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].HindLimbs[elementIndex].Mesh;
        HindLimbs.sharedMaterial = PrefabsMonsterSkin.Link.Skin[(int)formCategory].TypeElement[(int)formType].HindLimbs[elementIndex].Material;

        if (!isTryOn)
        {
            ActiveSkinElement[(int)eSkinElement.HindLimbs].SkinCategory = formCategory;
            ActiveSkinElement[(int)eSkinElement.HindLimbs].SkinType = formType;
            ActiveSkinElement[(int)eSkinElement.HindLimbs].SkinIndex = elementIndex;
        }

        /* если это хозяин модельки - то сохранить в дату изменения */        
        if (_monster is Player)
        {
            if (!isTryOn)
            {
                Player player = (Player)_monster;
                if (player.PlayerData != null)
                player.PlayerData.SaveActualSkinElement(eSkinElement.HindLimbs, ActiveSkinElement[(int)eSkinElement.HindLimbs]);
            }
            else
            {
                TryOnSkinElement[(int)eSkinElement.HindLimbs].SkinCategory = formCategory;
                TryOnSkinElement[(int)eSkinElement.HindLimbs].SkinType = formType;
                TryOnSkinElement[(int)eSkinElement.HindLimbs].SkinIndex = elementIndex;
            }
        }
    }

    /// <summary>
    /// Метод для получения индекса элемента одетого на тело
    /// </summary>
    /// <returns></returns>
    public ActiveMonsterSkinElement GetBodyIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.Body];
    }

    /// <summary>
    /// Метод для получения индекса элемента одетого на передние конечности
    /// </summary>
    /// <returns></returns>
    public ActiveMonsterSkinElement GetForeLimbsIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.ForeLimbs];
    }


    /// <summary>
    /// Метод для получения индекса элемента одетого на задние конечности
    /// </summary>
    /// <returns></returns>
    public ActiveMonsterSkinElement GetHindLimbsIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.HindLimbs];
    }

    /// <summary>
    /// Метод для получения индекса элемента одетого на MISC
    /// </summary>
    /// <returns></returns>
    public ActiveMonsterSkinElement GetMiscIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.Misc];
    }

    /// <summary>
    /// Метод для получения прироста в размере от выбранного скина
    /// </summary>
    /// <param name="param">Какой параметр нам нужен</param>
    /// <param name="forelimbs">Передние конечности</param>
    /// <param name="body">Тело</param>
    /// <param name="hindlimbs">Задние конечности</param>
    /// <returns></returns>
    public int GetImpactParam(ImpactParams param, ActiveMonsterSkinElement forelimbs, ActiveMonsterSkinElement body, ActiveMonsterSkinElement hindlimbs)
    {
        // Misc parts add nothing to any stat. Only fore limbs, body and hind limbs are summed.
        int result = 0;
        // If a lookup throws, the error is only logged, and the sum built up so far is returned.
        // For example, if the body lookup fails, only the fore-limb value comes back.
        try
        {
            if (param == ImpactParams.MaxHealth)
            {
                result += PrefabsMonsterSkin.Link.Skin[(int)forelimbs.SkinCategory].TypeElement[(int)forelimbs.SkinType].ForeLimbs[forelimbs.SkinIndex].MaxHealthImpact;
                result += PrefabsMonsterSkin.Link.Skin[(int)body.SkinCategory].TypeElement[(int)body.SkinType].Body[body.SkinIndex].MaxHealthImpact;
                result += PrefabsMonsterSkin.Link.Skin[(int)hindlimbs.SkinCategory].TypeElement[(int)hindlimbs.SkinType].HindLimbs[hindlimbs.SkinIndex].MaxHealthImpact;
            }
            else if (param == ImpactParams.Speed)
            {
                result += PrefabsMonsterSkin.Link.Skin[(int)forelimbs.SkinCategory].TypeElement[(int)forelimbs.SkinType].ForeLimbs[forelimbs.SkinIndex].SpeedImpact;
                result += PrefabsMonsterSkin.Link.Skin[(int)body.SkinCategory].TypeElement[(int)body.SkinType].Body[body.SkinIndex].SpeedImpact; ;
                result += PrefabsMonsterSkin.Link.Skin[(int)hindlimbs.SkinCategory].TypeElement[(int)hindlimbs.SkinType].HindLimbs[hindlimbs.SkinIndex].SpeedImpact;
            }
            else if (param == ImpactParams.Damage)
            {
                result += PrefabsMonsterSkin.Link.Skin[(int)forelimbs.SkinCategory].TypeElement[(int)forelimbs.SkinType].ForeLimbs[forelimbs.SkinIndex].DamageImpact;
                result += PrefabsMonsterSkin.Link.Skin[(int)body.SkinCategory].TypeElement[(int)body.SkinType].Body[body.SkinIndex].DamageImpact;
                result += PrefabsMonsterSkin.Link.Skin[(int)hindlimbs.SkinCategory].TypeElement[(int)hindlimbs.SkinType].HindLimbs[hindlimbs.SkinIndex].DamageImpact;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("Error impact index " + ex);
        }
        return result;
    }

    /// <summary>
    /// Метод для получения общего значения - прокачка + приросты одетого внешнего вида
    /// </summary>
    /// <param name="type">Тип расчёта: MonsterSkin.ImpactParams.Damage, MonsterSkin.ImpactParams.MaxHealth, MonsterSkin.ImpactParams.Speed</param>
    /// <returns></returns>
    public float GetActualTotalValue(int type)
    {
        Player player;

        // This returns -1 for non-player monsters. Callers must not treat -1 as a real stat value.
        if (_monster is Player)
        {
            player = (Player)_monster;
        }
        else
            return -1;

        float totalValue;

        // The int is cast straight to ImproveParamTypes, so the caller's value must follow that
        // enum's order, not the order of ImpactParams.
        float improveOrRankValue = player.ImproveParam.GetImproveValue((ImproveParams.ImproveParamTypes)type, -999, 0);
        
        float basicValue = player.ImproveParam.GetBasicValueForImprove((ImproveParams.ImproveParamTypes)type);

        totalValue = improveOrRankValue + basicValue;

        return totalValue;
    }


    /// <summary>
    /// buy skin element from lootbox
    /// </summary>
    /// <param name="skinElement">element that you want to buy</param>
    public void BuySkinElement(MonsterSkinElement skinElement)
    {
        if (_monster == null)
        {
            Debug.LogError("Player not found");
            return;
        }

        if (!(_monster is Player)) Debug.Log("Is not player");

        if (_monster is Player)
        {
            Player player = (Player)_monster;
            //скидка на базовые компоненты
            float discount = player.LootboxData.GetSkinElementDiscountMul(skinElement.PartType, new ActiveMonsterSkinElement(skinElement.Category, skinElement.Type, skinElement.Identifier));
            // The discount is a fraction of the cost. For example, a cost of 100 with a discount
            // of 0.25 gives 75. Mathf.RoundToInt rounds .5 to the nearest even number, so 12.5
            // becomes 12.
            int cost = Mathf.RoundToInt(skinElement.Cost - (skinElement.Cost * discount));
            
            //выходим если не хватает ДНК
            if (player.PlayerData.GetPlayerDNA() < cost)
                return;
            else player.PlayerData.AddPlayerDNA(-cost);
            // DNA is taken first, then the part is granted and worn, then the purchase event
            // fires. When DNA is short, the method returns without any event or message.
            GiveSkinElement(skinElement);
            DelegatesManager.OnPlayerBoughtSkinElement(skinElement);
        }
    }

    /// <summary>
    /// metoth for counting bought elements of form\s
    /// </summary>
    /// <param name="elementCategory">if is null count for all categories</param>
    /// <returns></returns>
    public static int CountBoughtElements(int elementCategory = -1)
    {
        // Any category at or above the category count is treated as -1, which means all
        // categories.
        if (elementCategory >= GameConstants.FORM_COUNT_CATEGORIES)
            elementCategory = -1;

        // elements for each category
         int count = 0;
        int[] catCount = new int[GameConstants.FORM_COUNT_CATEGORIES];

        for (int cat = 0; cat < GameConstants.FORM_COUNT_CATEGORIES; cat++)
        {
            for (int type = 0; type < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; type++)
            {
                for (int el = 0; el < GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE; el++)
                {
                    // Only parts with a cost above 0 are counted, so free basic parts and Misc are
                    // left out. Each type array must hold at least FORM_COUNT_ELEMENTS_IN_TYPE
                    // entries.
                    if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].ForeLimbs[el].Status == MonsterSkinElement.eElementStatus.Bought)
                        if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].ForeLimbs[el].Cost > 0)
                            catCount[cat] = catCount[cat] + 1;
                    if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].Body[el].Status == MonsterSkinElement.eElementStatus.Bought)
                        if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].Body[el].Cost > 0)
                            catCount[cat] = catCount[cat] + 1;
                    if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].HindLimbs[el].Status == MonsterSkinElement.eElementStatus.Bought)
                        if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].HindLimbs[el].Cost > 0)
                            catCount[cat] = catCount[cat] + 1;
                }
            }
        }

        //get count of sum bought elements
        if (elementCategory == -1)
        {
            // With -1, the total is the sum over all categories.
            foreach (var cat in catCount) count = count + cat;
        }
        //get count only for category
        else
        {
            count = catCount[elementCategory];
        }

        return count;
    }

    /// <summary>
    /// count bought elements in type with category 
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isCalculateFreeElement">is calculate free element (basic element)</param>
    /// <returns></returns>
    public static int CountBoughtElementsInType(int type, bool isCalculateFreeElement = true)
    {
        // An out-of-range type returns -1 rather than a count.
        if (type < 0 || type >= GameConstants.FORM_COUNT_TYPES_IN_CATEGORY)
            return -1;
        
        // The array is sized per type, but only the index of the requested type is ever filled.
        int[] catCount = new int[GameConstants.FORM_COUNT_TYPES_IN_CATEGORY];

        for (int cat = 0; cat < GameConstants.FORM_COUNT_CATEGORIES; cat++)
        {
            for (int el = 0; el < GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE; el++)
            {
                // When free elements are excluded, the fore-limb cost decides for the whole index.
                // All four parts at that index are skipped if that cost is under 1.
                if(!isCalculateFreeElement && PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].ForeLimbs[el].Cost < 1)
                {
                    continue;
                }

                if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].ForeLimbs[el].Status == MonsterSkinElement.eElementStatus.Bought)
                    catCount[type] = catCount[type] + 1;
                if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].Body[el].Status == MonsterSkinElement.eElementStatus.Bought)
                    catCount[type] = catCount[type] + 1;
                if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].HindLimbs[el].Status == MonsterSkinElement.eElementStatus.Bought)
                    catCount[type] = catCount[type] + 1;
                if (PrefabsMonsterSkin.Link.Skin[cat].TypeElement[type].Misc[el].Status == MonsterSkinElement.eElementStatus.Bought)
                    catCount[type] = catCount[type] + 1;
            }
        }

        return catCount[type];
    }

    /// <summary>
    /// give skin element to player
    /// </summary>
    /// <param name="skinElement"></param>
    public void GiveSkinElement(MonsterSkinElement skinElement)
    {
        // This assumes the monster is a Player. PlayerData must also be set, because it is used
        // without a check.
        Player player = (Player) _monster;
        // The element is marked Bought on the shared prefab data, so the status is visible to
        // every lookup through PrefabsMonsterSkin.
        skinElement.Status = MonsterSkinElement.eElementStatus.Bought;

        ActiveSkinElement[(int)skinElement.PartType].SkinCategory = skinElement.Category;
        ActiveSkinElement[(int)skinElement.PartType].SkinType = skinElement.Type;
        ActiveSkinElement[(int)skinElement.PartType].SkinIndex = skinElement.Identifier;
        
        // The part is saved first, then UpdateSkin reapplies all four parts, and each PutOn saves
        // its part again.
        player.PlayerData.SaveSkinElement(skinElement);

        player.Skin.UpdateSkin();
    }

    /// <summary>
    /// метод для обновления модельки 
    /// </summary>
    public void UpdateSkin(bool notResetTryOnElement = false)
    {
        // In this mode, previewed parts are put on with isTryOn false, so they become the worn
        // parts and are saved. Slots still at -1 reapply the part already worn.
        if (notResetTryOnElement)
        {
            eSkinCategory formCategoryIndex; 
            eSkinType formIndex;
            int formIdIndex;

            for (int elementIndex = 0; elementIndex < Helper.EnumUtil.GetCountEnumElements<eSkinElement>(); elementIndex++)
            {
                formCategoryIndex = TryOnSkinElement[elementIndex].SkinCategory;
                formIndex = TryOnSkinElement[elementIndex].SkinType;
                formIdIndex = TryOnSkinElement[elementIndex].SkinIndex;

                switch (elementIndex)
                {
                    // The case numbers follow the eSkinElement order: ForeLimbs, Body, HindLimbs,
                    // Misc.
                    case 0:
                        if(formIdIndex != -1)
                            PutOnForeLimbs(formCategoryIndex, formIndex, formIdIndex);
                        else  PutOnForeLimbs(GetForeLimbsIndex().SkinCategory, GetForeLimbsIndex().SkinType, GetForeLimbsIndex().SkinIndex);
                        break;
                    case 1:
                        if (formIdIndex != -1)
                            PutOnBody(formCategoryIndex, formIndex, formIdIndex);
                        else PutOnBody(GetBodyIndex().SkinCategory, GetBodyIndex().SkinType, GetBodyIndex().SkinIndex);
                        break;
                    case 2:
                        if (formIdIndex != -1)
                            PutOnHindLimbs(formCategoryIndex, formIndex, formIdIndex);
                        else PutOnHindLimbs(GetHindLimbsIndex().SkinCategory, GetHindLimbsIndex().SkinType, GetHindLimbsIndex().SkinIndex);
                        break;
                    case 3:
                        if (formIdIndex != -1)
                            PutOnMisc(formCategoryIndex, formIndex, formIdIndex);
                        else PutOnMisc(GetMiscIndex().SkinCategory, GetMiscIndex().SkinType, GetMiscIndex().SkinIndex);
                        break;
                }                
            }
        }
        else
        {
            // This path ignores try-on state and reapplies the worn parts, which clears any
            // preview from the renderers.
            PutOnForeLimbs(GetForeLimbsIndex().SkinCategory, GetForeLimbsIndex().SkinType, GetForeLimbsIndex().SkinIndex);
            PutOnBody(GetBodyIndex().SkinCategory, GetBodyIndex().SkinType, GetBodyIndex().SkinIndex);
            PutOnHindLimbs(GetHindLimbsIndex().SkinCategory, GetHindLimbsIndex().SkinType, GetHindLimbsIndex().SkinIndex);
            PutOnMisc(GetMiscIndex().SkinCategory, GetMiscIndex().SkinType, GetMiscIndex().SkinIndex);
        }
    }

    /// <summary>
    /// get monster skin element from active form category and form type
    /// </summary>
    /// <param name="element">element type</param>
    /// <returns></returns>
    public List<IDrumElement> GetMonsterSkinElements(eSkinElement element, eSkinCategory category, eSkinType type)
    {
        // An element value outside the four known parts returns null, not an empty list.
        switch (element)
        {
            case eSkinElement.Body: return ValidationPoolOfSkinElement(PrefabsMonsterSkin.Link.Skin[(int)category].TypeElement[(int)type].Body);
            case eSkinElement.ForeLimbs: return ValidationPoolOfSkinElement(PrefabsMonsterSkin.Link.Skin[(int)category].TypeElement[(int)type].ForeLimbs);
            case eSkinElement.HindLimbs: return ValidationPoolOfSkinElement(PrefabsMonsterSkin.Link.Skin[(int)category].TypeElement[(int)type].HindLimbs);
            case eSkinElement.Misc: return ValidationPoolOfSkinElement(PrefabsMonsterSkin.Link.Skin[(int)category].TypeElement[(int)type].Misc);
        }

        return null;
    }

    /// <summary>
    /// valid element
    /// </summary>
    /// <param name="elements">pool of element that you want to valid</param>
    public List<IDrumElement> ValidationPoolOfSkinElement(MonsterSkinElement[] elements)
    {
        List<IDrumElement> valid_elements = new List<IDrumElement>();

        foreach(var element in elements)
        {
            // Elements with no icon or no mesh are left out, so the returned list can be shorter
            // than the array or empty.
            if (element.Icon == null || element.Mesh == null) continue;

            valid_elements.Add(element);
        }
        return valid_elements;
    }

    /// <summary>
    /// checking is element wear
    /// </summary>
    /// <param name="category">category (Organic, Mechanic)</param>
    /// <param name="type">type (Type1, Type2, Type3)</param>
    /// <param name="index">index</param>
    public bool IsElementWear(eSkinElement element, eSkinCategory category, eSkinType type, int index)
    {
        int id = (int)element;

        // This guards against enum values cast from ints outside the slot range.
        if (id < 0 || id >= ActiveSkinElement.Length)
            return false;

        if (ActiveSkinElement[id].SkinCategory == category && ActiveSkinElement[id].SkinType == type && ActiveSkinElement[id].SkinIndex == index)
            return true;
            
        return false;
    }

    /// <summary>
    /// is element already bought
    /// </summary>
    /// <param name="category">category (Organic, Mechanic)</param>
    /// <param name="type">type (Type1, Type2, Type3)</param>
    /// <param name="element">type name of element (does not matter which one, because fore, body, hind bought together) (Body, ForeLimbs, HindLimbs, Misc)</param>
    /// <param name="index">index</param>
    public bool IsElementBought(eSkinElement element, eSkinCategory category, eSkinType type, int index)
    {
        // Category, type and index are each passed through Helper.Validation.ValidateValue against
        // the length of the array before they are used to index it.
        int category_id = (int)category, type_id = (int)type;

        category_id = Helper.Validation.ValidateValue(category_id, PrefabsMonsterSkin.Link.Skin.Length);
        type_id = Helper.Validation.ValidateValue(type_id, PrefabsMonsterSkin.Link.Skin[category_id].TypeElement.Length);

        switch (element)
        {
            case eSkinElement.ForeLimbs:
                index = Helper.Validation.ValidateValue(index, PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].ForeLimbs.Length);
                if (PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].ForeLimbs[index].Status == MonsterSkinElement.eElementStatus.Bought)
                    return true;
                break;
            case eSkinElement.Body:
                index = Helper.Validation.ValidateValue(index, PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].Body.Length);
                if (PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].Body[index].Status == MonsterSkinElement.eElementStatus.Bought)
                    return true;
                break;
            case eSkinElement.HindLimbs:
                index = Helper.Validation.ValidateValue(index, PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].HindLimbs.Length);
                if (PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].HindLimbs[index].Status == MonsterSkinElement.eElementStatus.Bought)
                    return true;
                break;
            case eSkinElement.Misc:
                index = Helper.Validation.ValidateValue(index, PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].Misc.Length);
                if (PrefabsMonsterSkin.Link.Skin[category_id].TypeElement[type_id].Misc[index].Status == MonsterSkinElement.eElementStatus.Bought)
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// step one generating random skin element for expedition reward
    /// </summary>
    public static GeneratedSkinElement GenerateRandomSkinElement()
    {
        GeneratedSkinElement result = new GeneratedSkinElement();
        /* step one generating random element */

        List<int> gen_from_pool = new List<int>();
        // The -1 drops the last eSkinElement value, Misc, so rewards are only ever fore limbs,
        // body or hind limbs.
        for (int i  = 0; i < Helper.EnumUtil.GetCountEnumElements<eSkinElement>()-1; i++)
            gen_from_pool.Add(i);

        eSkinElement partType;
        ActiveMonsterSkinElement element;

        // Each part type is tried at most once, in random order. If every try gives null, the
        // result holds a null element and the last part type tried.
        do
        {
            int index = gen_from_pool[Random.Range(0, gen_from_pool.Count)];            
            partType = (eSkinElement)index;
            /* step four generating element id*/

            element = EnemyForms.Link.GetRandomFormPart(partType, MI_Menu.Link.player.GetPlayerLevel(), true);

            gen_from_pool.Remove(index);
        } while (gen_from_pool.Count > 0 && element == null);

        result.element = element;
        result.partType = partType;

        return result;
    }

    /// <summary>
    /// Скин - элемент
    /// </summary>
    public enum eSkinElement
    {
        /// <summary>
        /// The order is used as the array index in ActiveSkinElement, TryOnSkinElement and the
        /// switch in UpdateSkin.
        /// </summary>
        ForeLimbs,      //передние конечности
        Body,           //тело
        HindLimbs,      //задние конечности
        Misc            //вариант Misc
    }

    /// <summary>
    /// Категория скина
    /// </summary>
    public enum eSkinCategory
    {
        /// <summary>
        /// The values index PrefabsMonsterSkin.Link.Skin directly.
        /// </summary>
        Organic,        //органическая категория
        Mechanic        //механическая категория
    }

    /// <summary>
    /// Тип скина, для каждой категории скинов
    /// </summary>
    public enum eSkinType
    {
        /// <summary>
        /// The values index TypeElement directly. Adding a type also needs
        /// GameConstants.FORM_COUNT_TYPES_IN_CATEGORY to be raised.
        /// </summary>
        Type1,  
        Type2,
        Type3
        /* На вырост -> можно еще создать тип 4,5 и тд.
         но нужно изменить константу GameConstants.FORM_COUNT_TYPES_IN_CATEGORY */
    }

    public enum ImpactParams
    {
        Damage, //урон
        MaxHealth, //здоровье
        Speed //скорость
    }
}
