/*
 * Tracks how many lootboxes of each tier the player owns and drives the opening of them. Counts
 * live in the Lootbox array and are mirrored to PlayerPrefs under one key per tier, and Give and
 * Open save after changing them. Open removes a box and stores its tier and a random card count in
 * PlayerPrefs. Each card is then resolved in three steps: LootboxManager generates a prize,
 * GivePrize applies it to the player, and TakeCardInOppenedLootbox lowers the count. Skin
 * discounts are kept directly in PlayerPrefs, one key per skin element.
 */
using UnityEngine;

public class LootboxData
{
    #region Fields
    private Player          player;

    /// <summary>
    /// Give, Open and GetCountLootBox index the array by the cast eType value, so this must equal
    /// the number of eType members.
    /// </summary>
    public const int    CountLootboxTypes   = 3;

    public int[]        Lootbox = new int[CountLootboxTypes];   // 0 - Обычный/Серый/Бронзовый, 1 - Редкий/Синий/Серебрянный, 2 - Эпический/Фиолетовый/Золотой	
    #endregion

    // Constructors
    #region Constructors
    public LootboxData(Player player)
    {
        this.player = player;
        // PlayerPrefs.GetInt returns 0 for missing keys, so a fresh install starts with no boxes.
        Load();
    }
    #endregion

    #region Functions
    public void Load()
    {
        for (int i = 0; i < CountLootboxTypes; i++)
        {
            Lootbox[i] = PlayerPrefs.GetInt("CountLootbox_" + i);
        }
    }

    public void Save()
    {
        for (int i = 0; i < CountLootboxTypes; i++)
        {
            PlayerPrefs.SetInt("CountLootbox_" + i, Lootbox[i]);
        }
    }

    // Даём лутбокс игроку
    public void Give(LootboxManager.eType type)
    {
        Lootbox[(int)type]++;
        DelegatesManager.OnPlayerReceivedLootbox(type);

        Save();
    }

    /// <summary>
    /// Negative counts are ignored, but a count of zero still raises the received event and saves.
    /// </summary>
    public void Give(LootboxManager.eType type, int count)
    {
        if (count < 0)
            return;

        Lootbox[(int)type] += count;
        DelegatesManager.OnPlayerReceivedLootbox(type);

        Save();
    }

	// Выдаём приз коробки игроку
    public void GivePrize(LootboxManager.ePrizeType prize, int value)
    {
        // LVLPoints is added to two separate totals. For SkinElement, the part and element that
        // GeneratePrize stored are read, applied as a discount step of value, and then deleted, so
        // each stored skin prize is applied once. Afterwards the prize value becomes -1.
        switch (prize)
        {
            case LootboxManager.ePrizeType.DNA:
                player.PlayerData.AddPlayerDNA(value);                
                break;
            case LootboxManager.ePrizeType.LVLPoints:
                player.PlayerData.AddLVLPoints(value);
                player.PlayerData.AddReceiveLVLPoints(value);
                break;
            case LootboxManager.ePrizeType.SkinElement:
                MonsterSkin.eSkinElement partType = LootboxManager.Link.GetActualSkinPart();
                ActiveMonsterSkinElement skinElem = LootboxManager.Link.GetActualPrizeSkinElement();
                AddSkinElementDiscount(partType, skinElem, value);
                LootboxManager.Link.ResetActualPrizeSkinElement();
                break;
        }
        LootboxManager.Link.ResetPrizeValue();
    }
    #endregion

    #region Lootbox Opening
	// Мгновенно даём игроку приз при нажатии кнопки "чтобы не ждать до конца" во время открытия лутбокса
    public void GivePrizeAheadOfTime()
    {
        // First grants a prize that was generated but not yet given, which is any value other than
        // -1. It then generates and grants one prize per remaining card until the stored count
        // reaches zero, using the tier that Open saved.
        int lootboxType = PlayerPrefs.GetInt("OpenLootbox_LootboxType");
        if (LootboxManager.Link.GetActualPrizeValue() != -1)
        {
            GivePrize(LootboxManager.Link.GetActualPrizeType(), LootboxManager.Link.GetActualPrizeValue());
        }
        
        while (GetCountCardInOppenedLootbox() > 0)
        {
            LootboxManager.Link.GeneratePrize((LootboxManager.eType)lootboxType);
            GivePrize(LootboxManager.Link.GetActualPrizeType(), LootboxManager.Link.GetActualPrizeValue());
            TakeCardInOppenedLootbox();
        }
    }

	// Следующий доступный лутбокс для открытия. (-1 - нет доступных коробок)
    public int GetNextLootbox()
    {
        // Returns the lowest tier index that has at least one box.
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<LootboxManager.eType>(); i++)
        {
            if (GetCountLootBox((LootboxManager.eType)i) > 0)
            {
                return i;
            }
        }
        return -1;
    }

	// вернёт переданный тип если он >= чем есть у игрока иначе вернёт тип который есть у игрока.
    public int GetNextLootbox(int lootboxType)
    {
        // Returns lootboxType itself when it is valid and owned, and otherwise falls back to the
        // lowest owned tier. For example, asking for 2 while holding only tier-0 boxes yields 0.
        if (lootboxType < 0 || lootboxType >= Helper.EnumUtil.GetCountEnumElements<LootboxManager.eType>())
            return GetNextLootbox();

        if (GetCountLootBox((LootboxManager.eType)lootboxType) > 0)
            return lootboxType;
        
        return GetNextLootbox();
    }

    public bool IsPlayerHaveAnyLootbox()
    {
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<LootboxManager.eType>(); i++)
        {
			if (GetCountLootBox((LootboxManager.eType)i) > 0)
			{
				return true;
			}
        }
        return false;
    }

    public void Open(LootboxManager.eType type)
    {
        if (GetCountLootBox(type) < 1)
            return;

        Lootbox[(int)type]--;

        // Генерируем преметы
        int chance = Random.Range(0, 100); // Чем выше type лутбокса (у игрока) - тем больше он может получить карточек
        // Saved so that GivePrizeAheadOfTime can generate the remaining prizes for the same tier.
        PlayerPrefs.SetInt("OpenLootbox_LootboxType", (int)type);

	    switch (type)
        {
            case LootboxManager.eType.Type1:
                if (chance <= 50)
                {
				    PlayerPrefs.SetInt ("OpenLootbox_CountCard", 1);
				}
				else
				{
				    PlayerPrefs.SetInt("OpenLootbox_CountCard", 2);
				}
                break;
            case LootboxManager.eType.Type2:
                if (chance <= 40)
                {
				    PlayerPrefs.SetInt ("OpenLootbox_CountCard", 1);
				}
				else if (chance <= 80)
				{
				    PlayerPrefs.SetInt("OpenLootbox_CountCard", 2);
				}
				else
				{
				    PlayerPrefs.SetInt ("OpenLootbox_CountCard", 3);
				}
                break;
            case LootboxManager.eType.Type3:
                if (chance <= 20)
                {
				    PlayerPrefs.SetInt ("OpenLootbox_CountCard", 1);
				}
				else if (chance <= 60)
				{
				    PlayerPrefs.SetInt("OpenLootbox_CountCard", 2);
				}                
				else
				{
				    PlayerPrefs.SetInt ("OpenLootbox_CountCard", 3);
				}
                break;
        }

        Save();
    }

    public int GetCountCardInOppenedLootbox()
    {
        return PlayerPrefs.GetInt("OpenLootbox_CountCard");
    }

    public void TakeCardInOppenedLootbox()
    {
        // Keeps the card count from going below zero.
        if (GetCountCardInOppenedLootbox() < 1)
            return;

        PlayerPrefs.SetInt("OpenLootbox_CountCard", GetCountCardInOppenedLootbox() - 1);
    }

    public int GetCountLootBox(LootboxManager.eType Type)
    {
        return Lootbox[(int)Type];
    }

    #endregion

    #region Skin Discount
    public int GetSkinElementDiscount(MonsterSkin.eSkinElement partType, ActiveMonsterSkinElement skinElement)
    {
        return PlayerPrefs.GetInt(FormatSkinElementDiscountPrefsName(partType, skinElement));
    }

    public float GetSkinElementDiscountMul(MonsterSkin.eSkinElement partType, ActiveMonsterSkinElement skinElement)
    {        
        // Converts stored steps into tenths, so 3 steps give 0.3. The cap of 10 in
        // AddSkinElementDiscount keeps the result at 1.0 or less.
        return (1f * PlayerPrefs.GetInt(FormatSkinElementDiscountPrefsName(partType, skinElement)) / 10f);
    }

    public void AddSkinElementDiscount(MonsterSkin.eSkinElement partType, ActiveMonsterSkinElement skinElement, int value)
    {
        // Adds the value and then caps the total at 10, so a stored 8 plus 5 is saved as 10.
        PlayerPrefs.SetInt(FormatSkinElementDiscountPrefsName(partType, skinElement), 
            PlayerPrefs.GetInt(FormatSkinElementDiscountPrefsName(partType, skinElement)) + value);
        if (PlayerPrefs.GetInt(FormatSkinElementDiscountPrefsName(partType, skinElement)) > 10)
        {
            PlayerPrefs.SetInt(FormatSkinElementDiscountPrefsName(partType, skinElement), 10);
        }
    }

    private string FormatSkinElementDiscountPrefsName(MonsterSkin.eSkinElement partType, ActiveMonsterSkinElement skinElement)
    {
        // The enums are concatenated by name, and part, category, type and index together give
        // each skin element its own counter.
        return "SkinDiscount_" + partType + "_" + skinElement.SkinCategory + "_" + skinElement.SkinType + "_" + skinElement.SkinIndex;
    }
    #endregion
}
