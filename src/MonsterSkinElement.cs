/*
 * Serializable skin part definition with mesh, material, icon, stat impacts, cost and place in the
 * catalogue, shown in store drums through IDrumElement.
 */
using System;
using UnityEngine;


[Serializable]
public class MonsterSkinElement : IDrumElement
{
    public int Identifier;
    
    public Mesh Mesh;
    public Material Material;
    public Sprite Icon;
    public int MaxHealthImpact;
    public int SpeedImpact;
    public int DamageImpact;
    public int Cost;
    public MonsterSkin.eSkinCategory Category;
    public MonsterSkin.eSkinType Type;
    public MonsterSkin.eSkinElement PartType;

    public eElementStatus Status;

    public Sprite GetIcon()
    {
        return Icon;
    }

    public int GetCost()
    {
        return Cost;
    }

    public StoreDrum.eElementStatus GetStatus()
    {
        // The cast keeps the number, so None maps to the store status value 0 and Bought to the
        // value 1.
        return (StoreDrum.eElementStatus) Status;
    }

    public enum eElementStatus
    {
        None,
        Bought
    }
}
