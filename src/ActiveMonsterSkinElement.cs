/*
 * Holds one chosen skin piece as a category, type and index, plus a pairing of such a piece with
 * the body part it belongs to.
 */
using System;

public class GeneratedSkinElement
{
  public ActiveMonsterSkinElement element;
  public MonsterSkin.eSkinElement partType;
}

[Serializable]
public class ActiveMonsterSkinElement
{
  public MonsterSkin.eSkinCategory SkinCategory;
  public MonsterSkin.eSkinType SkinType;
  public int SkinIndex;

  /// <summary>
  /// Defaults to Organic, Type1, index 0.
  /// </summary>
  public ActiveMonsterSkinElement()
  {
    this.SkinCategory = MonsterSkin.eSkinCategory.Organic;
    this.SkinType = MonsterSkin.eSkinType.Type1;
    this.SkinIndex = 0;
  }

  public ActiveMonsterSkinElement(MonsterSkin.eSkinCategory category, MonsterSkin.eSkinType type, int index)
  {
    this.SkinCategory = category;
    this.SkinType = type;
    this.SkinIndex = index;
  }
}
