/*
 * Persistent singleton storing the skin catalogue as a tree of category, then type, then per-part
 * element arrays. Lookups index the tree by casting the enums to ints, so the inspector arrays
 * must be laid out in enum order. CountAvailableToBuy is static and reads through Link, so an
 * instance must have awoken first.
 */
using UnityEngine;

public class PrefabsMonsterSkin : MonoBehaviour
{
    #region Prefab Values

    public MonsterSkinCategory[] Skin;

    #endregion

    #region Link
    public static PrefabsMonsterSkin Link { get; private set; }

    void Awake()
    {
        if (Link)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }

    }
    #endregion

    public MonsterSkinElement GetStartKitElement(MonsterSkin.eSkinElement skinElementType)
    {
        // The starting kit is always element 0 of the Organic category's Type1.
        return GetElement(MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type1, skinElementType, 0); // Стартовый набор
    }

    /// <summary>
    /// Returns null only for a part value outside the four handled here. An index out of range
    /// throws instead.
    /// </summary>
    public MonsterSkinElement GetElement(MonsterSkin.eSkinCategory category, MonsterSkin.eSkinType type, MonsterSkin.eSkinElement elementType, int index)
    {
        if (elementType == MonsterSkin.eSkinElement.Body)
        {
            return Skin[(int) category].TypeElement[(int) type].Body[index];
        }
        else if (elementType == MonsterSkin.eSkinElement.ForeLimbs)
        {
            return Skin[(int) category].TypeElement[(int) type].ForeLimbs[index];
        }
        else if (elementType == MonsterSkin.eSkinElement.HindLimbs)
        {
            return Skin[(int) category].TypeElement[(int) type].HindLimbs[index];
        }
        else if (elementType == MonsterSkin.eSkinElement.Misc)
        {
            return Skin[(int) category].TypeElement[(int) type].Misc[index];
        }
        return null;
    }

    /// <summary>
    /// Counts elements that have a mesh and a positive cost, looping over the GameConstants sizes
    /// rather than the array lengths and leaving out Misc. Only category values at or above the
    /// category count are remapped to -1.
    /// </summary>
    public static int CountAvailableToBuy(int elementCategory = -1)
    {
        if (elementCategory >= GameConstants.FORM_COUNT_CATEGORIES)
        {
            elementCategory = -1;
        }
     
        int num = 0;

        int[] countInCategory = new int[GameConstants.FORM_COUNT_CATEGORIES];

        for (int i = 0; i < GameConstants.FORM_COUNT_CATEGORIES; i++)
        {
            for (int k = 0; k < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; k++)
            {
                for (int j = 0; j < GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE; j++)
                {
                    if (Link.Skin[i].TypeElement[k].ForeLimbs[j].Mesh != null && Link.Skin[i].TypeElement[k].ForeLimbs[j].Cost > 0)
                    {
                        countInCategory[i] += 1;
                    }
                    if (Link.Skin[i].TypeElement[k].Body[j].Mesh != null && Link.Skin[i].TypeElement[k].Body[j].Cost > 0)
                    {
                        countInCategory[i] += 1;
                    }
                    if (Link.Skin[i].TypeElement[k].HindLimbs[j].Mesh != null && Link.Skin[i].TypeElement[k].HindLimbs[j].Cost > 0)
                    {
                        countInCategory[i] += 1;
                    }
                }
            }
        }

        // -1 sums all categories; any other value returns that one category's count.
        if (elementCategory == -1)
        {
            foreach (int count in countInCategory)
            {
                num += count;
            }
        }
        else
        {
            num = countInCategory[elementCategory];
        }

        return num;
    }
}
