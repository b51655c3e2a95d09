/*
 * Scene-level instance, reached through the static Link, that holds lootbox art and rolls prizes.
 * GeneratePrize writes the chosen prize type and value to PlayerPrefs, plus the skin element when
 * one is won. The getters read these back, and LootboxData.GivePrize consumes them before
 * ResetActualPrizeSkinElement and ResetPrizeValue clear them. Because the pending prize lives in
 * PlayerPrefs rather than in fields, it outlasts scene loads.
 */
using UnityEngine;

public class LootboxManager : MonoBehaviour
{
    #region Link
    public static LootboxManager Link { get; private set; }

    /// <summary>
    /// Each new instance replaces Link, so the most recently awakened one is used.
    /// </summary>
    void Awake()
    {
        Link = this;
    }
    #endregion

    #region Enums
    public enum eType // В наличии в магазине игрока
    {
        Type1,  // Обычный/Серый/Бронзовый (в перспективе может в разных событиях меняться цвет для отображения качества лута)
        Type2,  // Редкий/Синий/Серебрянный
        Type3   // Эпический/Фиолетовый/Золотой
    } // Отредактировать CountLootboxTypes если из + добавляется. Также отредактировать количество элементов на панели ShopController Lootbox Slider

	/// <summary>
	/// Stored in PlayerPrefs as its int value, so reordering the members changes how saved prizes
	/// read back.
	/// </summary>
	public enum ePrizeType
    {
        DNA,
        LVLPoints,
        SkinElement
    }
    #endregion

    #region Prefab Values
    public Sprite sprEmpty;                      // Пустая иконка (отображается если лутбокс отсутствует)
    public Sprite[] sprLootbox;                  // Изображния иконки лутбоксов
	public Mesh[] meshLootbox;
    public Sprite[] sprPrizeIcon;               // Иконки призов
    public Sprite[] sprPrizeBackground;         // Фоны иконок призов
    #endregion

    /// <summary>
    /// Levels 0 and 1 map to Type1, and levels 2 and 3 map to Type2. Level 4 and any other value,
    /// including negatives, map to Type3.
    /// </summary>
    public eType GetLootboxLevelForAchievement(int achievLevel)
    {
	    eType tType = eType.Type3;
        if(achievLevel == 0 || achievLevel == 1)
        {
            tType = eType.Type1;
        }
        else if(achievLevel == 2 || achievLevel == 3)
        {
            tType = eType.Type2;
        }
        else if(achievLevel == 4)
        {
            tType = eType.Type3;
        }

        return tType;
    }

    #region Награды
    /// <summary>
    /// The roll, pseudonumber, runs from 0 to 100 inclusive, which is 101 outcomes.
    /// </summary>
    public void GeneratePrize(eType lootboxType)
    {
        // Выбираем тип приза
        int pseudonumber = Random.Range(0, 101);

        // Generate a random skin just to see if it's available.
        GeneratedSkinElement generatedSkinEl = MonsterSkin.GenerateRandomSkinElement();
        // The skin is generated before the roll so that every tier can fall back to DNA when the
        // element is null.
        ActiveMonsterSkinElement generatedSkinElement = generatedSkinEl.element;
        MonsterSkin.eSkinElement generatedPartType = generatedSkinEl.partType;

        switch (lootboxType)
        {
            // A roll below 70, or no available skin, gives 100 to 199 DNA; otherwise the prize is
            // one skin discount step.
            case eType.Type1:
                if (pseudonumber < 70 || generatedSkinElement == null)
                {
                    PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.DNA);
                    PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(100, 200));
                }
                else
                {
                    PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.SkinElement);
                    PlayerPrefs.SetInt("LootboxPrize_Value", 1);
                    Link.SetActualPrizeSkinElement(generatedPartType, generatedSkinElement); // Если приз - элемента скина - сохраняем и его в память
                }
                break;
            // A roll of 0..59 gives 200 to 349 DNA. A roll of 60..94 gives a skin discount of 1 or
            // 2, or DNA if no skin is available. A roll of 95..100 gives one level point.
            case eType.Type2:
                if (pseudonumber < 60 || (pseudonumber < 95 && generatedSkinElement == null))
                {
                    PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.DNA);
                    PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(200, 350));
                }
                else if (pseudonumber < 95)
                {
					PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.SkinElement);
                    PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(1, 3));
                    Link.SetActualPrizeSkinElement(generatedPartType, generatedSkinElement); // Если приз - элемента скина - сохраняем и его в память
                }
                else
                {
	                PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.LVLPoints);
	                PlayerPrefs.SetInt("LootboxPrize_Value", 1);
                }
                break;

            // A roll of 0..49 gives 300 to 499 DNA. A roll of 50..89 gives a skin discount of 1 to
            // 3, or DNA if no skin is available. A roll of 90..100 gives one level point.
            case eType.Type3:
                if (pseudonumber < 50 || (pseudonumber < 90 && generatedSkinElement == null))
                {
	                PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.DNA);
	                PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(300, 500));
                }
                else if (pseudonumber < 90)
                {
	                PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.SkinElement);
	                PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(1, 4));
	                Link.SetActualPrizeSkinElement(generatedPartType, generatedSkinElement); // Если приз - элемента скина - сохраняем и его в память
                }
                else
                {
	                PlayerPrefs.SetInt("LootboxPrize_Type", (int)ePrizeType.LVLPoints);
	                PlayerPrefs.SetInt("LootboxPrize_Value", 1);
                }
                break;
        }
    }

    /// <summary>
    /// Types: DNA, LVLPoints, SkinElement  -- Не забывать обновлять этот комментарий если добавляются новые типы
    /// </summary>
    /// <returns></returns>
    public ePrizeType GetActualPrizeType()
    {
        return (ePrizeType)PlayerPrefs.GetInt("LootboxPrize_Type");
    }

    public int GetActualPrizeValue()
    {
        return PlayerPrefs.GetInt("LootboxPrize_Value");
    }

    /// <summary>
    /// Builds a new element from the saved keys. After a reset the keys are gone, so every field
    /// reads as 0.
    /// </summary>
    public ActiveMonsterSkinElement GetActualPrizeSkinElement()
    {
        ActiveMonsterSkinElement skinElement = new ActiveMonsterSkinElement();
        skinElement.SkinCategory = (MonsterSkin.eSkinCategory)PlayerPrefs.GetInt("LootboxPrize_ElementCat");
        skinElement.SkinType = (MonsterSkin.eSkinType)PlayerPrefs.GetInt("LootboxPrize_ElementType");
        skinElement.SkinIndex = PlayerPrefs.GetInt("LootboxPrize_ElementIndex");
        return skinElement;
    }

    public MonsterSkin.eSkinElement GetActualSkinPart()
    {
        return (MonsterSkin.eSkinElement)PlayerPrefs.GetInt("LootboxPrize_ElementPart");
    }

    public void SetActualPrizeSkinElement(MonsterSkin.eSkinElement elem, ActiveMonsterSkinElement element)
    {
        PlayerPrefs.SetInt("LootboxPrize_ElementPart", (int)elem);
        PlayerPrefs.SetInt("LootboxPrize_ElementCat", (int)element.SkinCategory);
        PlayerPrefs.SetInt("LootboxPrize_ElementType", (int)element.SkinType);
        PlayerPrefs.SetInt("LootboxPrize_ElementIndex", element.SkinIndex);
    }

    public void ResetActualPrizeSkinElement()
    {
        PlayerPrefs.DeleteKey("LootboxPrize_ElementPart");
        PlayerPrefs.DeleteKey("LootboxPrize_ElementCat");
        PlayerPrefs.DeleteKey("LootboxPrize_ElementType");
        PlayerPrefs.DeleteKey("LootboxPrize_ElementIndex");
    }

    /// <summary>
    /// -1 marks that no prize is pending. The type key is left in place.
    /// </summary>
    public void ResetPrizeValue()
    {
        PlayerPrefs.SetInt("LootboxPrize_Value", -1);
    }
    #endregion
}
