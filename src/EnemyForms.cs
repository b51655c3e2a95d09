/*
 * Builds three static weight tables, one per body part, and draws random enemy skin parts from
 * them by monster level. Start fills each table so that the bottom row holds the start values and
 * every row above doubles the row below. GetRandomFormPart maps a level to a row, gathers that row
 * and its neighbours through GetAllChanceValues, picks one entry and decodes its row and column
 * into a category, index and type. The tables are filled in Start, so no part can be drawn before
 * this component has started, and Link is set in Awake.
 */
using static Helper;
using System.Collections.Generic;
using UnityEngine;

public class EnemyForms : MonoBehaviour
{
    /// <summary>
    /// Bottom-row weights per column. FillTableArray reads one entry per column, so each array
    /// needs at least FORM_COUNT_TYPES_IN_CATEGORY entries.
    /// </summary>
    public static int[] TableStartValueBody = new int[] { 6, 5, 4 };
    public static int[] TableStartValueForeLimbs = new int[] { 6, 5, 4 };
    public static int[] TableStartValueHindLimbs = new int[] { 6, 5, 4 };

    public static int[,] TableBody;
    public static int[,] TableForeLimbs;
    public static int[,] TableHindLimbs;

    /// <summary>
    /// Levels per table row, overwritten by the remote value "Enemy_LevelsToOneCategory" when
    /// present. With 10, levels 0 to 9 fall on row 0 and level 25 on row 2.
    /// </summary>
    private int _LevelToCategory = 10;

    /// <summary>
    /// Set in Awake, so it points to the last EnemyForms that woke.
    /// </summary>
    public static EnemyForms Link { get; private set; }
    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        int t_countCol = GameConstants.FORM_COUNT_TYPES_IN_CATEGORY;
        // One column per type. GetRandomFormPart later splits a row number into a category and an
        // index.
        int t_countRow = GameConstants.FORM_COUNT_TYPES_IN_CATEGORY + GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE;
        TableBody = new int[t_countRow, t_countCol];
        TableForeLimbs = new int[t_countRow, t_countCol];
        TableHindLimbs = new int[t_countRow, t_countCol];

        FillTableArray(ref TableBody, ref TableStartValueBody, t_countRow, t_countCol);
        FillTableArray(ref TableForeLimbs, ref TableStartValueForeLimbs, t_countRow, t_countCol);
        FillTableArray(ref TableHindLimbs, ref TableStartValueHindLimbs, t_countRow, t_countCol);

        // Reads the remote value once now and again on every later update. OnDestroy removes the
        // handler because RemoteSettings.Updated is a static event.
        HandleRemoteUpdate();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);

    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    private void HandleRemoteUpdate()
    {
        _LevelToCategory = RemoteSettings.GetInt("Enemy_LevelsToOneCategory", _LevelToCategory);
    }

    /// <summary>
    /// Fills from the bottom up so that each row can double the already filled row below, while the
    /// last row takes startValueArray. With start values {6,5,4} over three rows, the rows read 24
    /// 20 16, then 12 10 8, then 6 5 4, so row 0 carries the highest weights.
    /// </summary>
    private void FillTableArray(ref int[,] dataTable, ref int[] startValueArray, int countRows, int countColls)
    {
        for (int i = countRows - 1; i >= 0; i--)
        {
            for (int j = countColls - 1; j >= 0; j--)
            {
                if (i + 1 < countRows)
                {
                    dataTable[i, j] = dataTable[i + 1, j] * 2;
                }
                else
                {
                    dataTable[i, j] = startValueArray[j];
                }
            }
        }
    }

    /// <summary>
    /// Integer division happens before FloorToInt, so level 25 with 10 levels per row gives row 2.
    /// </summary>
    public int GetMonsterCategoryFromLevel(int levelID)
    {
        return Mathf.FloorToInt(levelID / _LevelToCategory);
    }

    /// <summary>
    /// Element kinds without their own case fall back to the body table. With onlyNotBuy the
    /// weighted draw is skipped: the weights only define the candidate rows, and the result can be
    /// null.
    /// </summary>
    public ActiveMonsterSkinElement GetRandomFormPart(MonsterSkin.eSkinElement elementType, int monsterLevel, bool onlyNotBuy = false)
    {
        ActiveMonsterSkinElement monsterSkinElement = new ActiveMonsterSkinElement();
        List<TableValue> values;
        switch (elementType)
        {
            case MonsterSkin.eSkinElement.ForeLimbs:
                values = RandomDistrib.NormalizeChanceValue(GetAllChanceValues(GetMonsterCategoryFromLevel(monsterLevel), TableForeLimbs));
                break;
            case MonsterSkin.eSkinElement.Body:
                values = RandomDistrib.NormalizeChanceValue(GetAllChanceValues(GetMonsterCategoryFromLevel(monsterLevel), TableBody));
                break;
            case MonsterSkin.eSkinElement.HindLimbs:
                values = RandomDistrib.NormalizeChanceValue(GetAllChanceValues(GetMonsterCategoryFromLevel(monsterLevel), TableHindLimbs));
                break;
            default:
                values = RandomDistrib.NormalizeChanceValue(GetAllChanceValues(GetMonsterCategoryFromLevel(monsterLevel), TableBody));
                break;
        }

        int rndIndex;
        int t_cat = 0;
        int t_type = 0;
        int t_id = 0;

        if (onlyNotBuy)
        {
            monsterSkinElement = GetRandomNotBuySkinElement(elementType, values);
            return monsterSkinElement;
        }
        else
        {
            rndIndex = RandomDistrib.GetRNDIndex(values);
        }

        // Decodes the chosen entry. With 3 types per category, row 7 and column 2 give category 2,
        // index 1 and type 2.
        t_cat = Mathf.FloorToInt(values[rndIndex].globalRow / GameConstants.FORM_COUNT_TYPES_IN_CATEGORY);
        t_type = Mathf.FloorToInt(values[rndIndex].globalCol);
        t_id = Mathf.FloorToInt(values[rndIndex].globalRow - GameConstants.FORM_COUNT_TYPES_IN_CATEGORY * t_cat);
        monsterSkinElement.SkinCategory = (MonsterSkin.eSkinCategory)t_cat;
        monsterSkinElement.SkinType = (MonsterSkin.eSkinType)t_type;
        monsterSkinElement.SkinIndex = t_id;

        return monsterSkinElement;
    }

    /// <summary>
    /// Collects the weights of the row for categoryID and of the rows directly above and below it.
    /// Each row adds FORM_COUNT_TYPES_IN_CATEGORY entries tagged with their row and column.
    /// Neighbours outside the table are left out, so with 3 columns a middle row yields 9 entries
    /// and the first row yields 6.
    /// </summary>
    private List<TableValue> GetAllChanceValues(int categoryID, int[,] tablePartArray)
    {

        categoryID = Validation.ValidateValue(categoryID, tablePartArray.GetLength(0));
        List<TableValue> allValues = new List<TableValue>();

        for (int t_col = 0; t_col < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; t_col++)
        {
            if (categoryID - 1 >= 0)
            {
                allValues.Add(new TableValue(tablePartArray[categoryID - 1, t_col], categoryID - 1, t_col));
            }
        }

        for (int t_col = 0; t_col < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; t_col++)
        {
            allValues.Add(new TableValue(tablePartArray[categoryID, t_col], categoryID, t_col));
        }

        for (int t_col = 0; t_col < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; t_col++)
        {
            if (categoryID + 1 < tablePartArray.GetLength(0))
            {
                allValues.Add(new TableValue(tablePartArray[categoryID + 1, t_col], categoryID + 1, t_col));
            }
        }

        return allValues;
    }


    /// <summary>
    /// Builds each entry of vers that the player has not bought and whose lootbox discount is below
    /// 10, then picks one uniformly, ignoring the weights. Returns null when MI_Menu.Link is
    /// missing or no entry qualifies.
    /// </summary>
    private ActiveMonsterSkinElement GetRandomNotBuySkinElement(MonsterSkin.eSkinElement elementType, List<TableValue> vers)
    {
        if (MI_Menu.Link == null)
        {
            return null;
        }

        List<ActiveMonsterSkinElement> allSkinForms = new List<ActiveMonsterSkinElement>();
        MonsterSkin t_monsterSkin = MI_Menu.Link.player.Skin;

        for (int i = 0; i < vers.Count; i++)
        {
            int t_cat = Mathf.FloorToInt(vers[i].globalRow / GameConstants.FORM_COUNT_TYPES_IN_CATEGORY);
            int t_type = Mathf.FloorToInt(vers[i].globalCol);
            int t_id = Mathf.FloorToInt(vers[i].globalRow - GameConstants.FORM_COUNT_TYPES_IN_CATEGORY * t_cat);

            ActiveMonsterSkinElement activeMonsterSkinElement = new ActiveMonsterSkinElement((MonsterSkin.eSkinCategory)t_cat, (MonsterSkin.eSkinType)t_type, t_id);

            bool t_notBought = !t_monsterSkin.IsElementBought(elementType, (MonsterSkin.eSkinCategory)t_cat, (MonsterSkin.eSkinType)t_type, t_id);
            bool t_notFullyDiscounted = MI_Menu.Link.player.LootboxData.GetSkinElementDiscount(elementType, activeMonsterSkinElement) < 10;

            if (t_notBought && t_notFullyDiscounted)
            {
                allSkinForms.Add(activeMonsterSkinElement);
            }
        }

        if (allSkinForms.Count < 1)
        {
            return null;
        }

        // Random.Range with int arguments excludes the upper bound, so the index stays within the
        // list.
        int t_randomIndex = Random.Range(0, allSkinForms.Count);
        return allSkinForms[t_randomIndex];
    }
}
