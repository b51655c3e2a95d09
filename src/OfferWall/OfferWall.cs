/*
 * Serializable data for offer-wall prizes and their sub-menu widgets, set in the inspector;
 * MI_MenuOfferWall overwrites ID with the array index when it picks a random prize.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IAP;

namespace OfferWall
{
    [Serializable]
    public class PrizeForAds
    {
        public enum PrizeType
        {
            DNA,
            LVLPoint,
            Lootbox1,
            Lootbox2,
            Lootbox3
        }
        public int ID;
        public PrizeType Type;
        public int Count;
    }

    [Serializable]
    public class PrizeIAP
    {
        public enum PrizeType
        {
            DNA,
            LVLPoint,
            Lootboxes
        }
        public int ID;
        public string Identifier;
        public PrizeType Type;
        public int Count;
        public Sprite Icon;
    }

    [Serializable]
    public class SubMenu
    {
        public GameObject Menu;
        public TextMeshProUGUI Text;
        public Button ActionButton;
        public Image Image;
    }
}
