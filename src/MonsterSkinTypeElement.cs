/*
 * Serializable skin type that groups its elements into body, fore-limb, hind-limb and misc arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterSkinTypeElement
{
    public string TypeElementName;

    public MonsterSkinElement[] Body;
    public MonsterSkinElement[] ForeLimbs;
    public MonsterSkinElement[] HindLimbs;
    public MonsterSkinElement[] Misc;
}
