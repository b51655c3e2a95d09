/*
 * Serializable drum entry for an ability that hands its sprite, cost and store status back through
 * the IDrumElement getters unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class AbilitiesElement : IDrumElement
{
    public Sprite Sprite;
    public int Cost;
    public StoreDrum.eElementStatus Status;
    public Abilities.eType Type;


    public Sprite GetIcon()
    {
        return Sprite;
    }

    public int GetCost()
    {
        return Cost;
    }

    public StoreDrum.eElementStatus GetStatus()
    {
        return Status;
    }
}
