/*
 * Serializable skin category holding a name and its skin types.
 */
using System;

[Serializable]
public class MonsterSkinCategory
{
    public string TypeName;

    public MonsterSkinTypeElement[] TypeElement;
}
