/*
 * Serializable set of UI references for one drum cell, which StoreDrum shows, hides and recolours
 * by element state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DrumElement
{
    public GameObject obj;
    public Image backimg;
    public Image img;
    public GameObject objActived;
    public GameObject objLocked;
    public GameObject objCards;
    public Text txtCardsCount;
    public Text txtDiscount;
}
