/*
 * Confirmation dialog for store purchases. It hides the store monster while open, and on accept it
 * carries out the purchase named by ActualDialog, using the element or parameter currently chosen
 * in StoreMenu. A completed accept ends in OnClickCancelOffer. That method closes the dialog,
 * clears the drum selection for element dialogs, resets ActualDialog to None and re-enables the
 * store camera objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MI_StoreInfoDialog : DialogMenuController
{
    /// <summary>
    /// These values are compared against the int ActualDialog through casts, so their numeric order
    /// matters.
    /// </summary>
    public enum eActualDialog
    {
        None,
        BuyElement,
        NotAvailable,
        BuyImproveParams
    }
    public MI_MenuStore StoreMenu;

    public void Show(string dialogText, int actualOffer, bool isActiveOk = true, bool isActiveCancel = true)
    {
		Debug.Log ("MI_StoreInfoDialog=============>  ");
		Debug.Log ("MI_StoreInfoDialog=============>2222222222222222");
        StoreMenu.HideStoreMonster();
       
        ShowDialogMenu(dialogText, actualOffer, isActiveOk, isActiveCancel);
		Debug.Log ("MI_StoreInfoDialog=============>33333333333333");
    }
    public void OnClickAcceptOffer()
    {
        switch ((eActualDialog)ActualDialog)
        {
            case eActualDialog.BuyElement:
                {
                    // The element is tried both as a skin and as an ability. Only skins also
                    // refresh the parameter texts, while the ads hook runs for any non-null
                    // element.
                    MonsterSkinElement skinElement = StoreMenu.ActualWannaBuyElement as MonsterSkinElement;
                    AbilitiesElement abilitiesElement = StoreMenu.ActualWannaBuyElement as AbilitiesElement;
                    if (StoreMenu.ActualWannaBuyElement != null)
                    {
                        if (skinElement != null)
                        {
                            StoreMenu.Player.Skin.BuySkinElement(skinElement);
                            StoreMenu.UI.UpdateAllTextSkinParams();
                        }
                        else if (abilitiesElement != null)
                        {
                            StoreMenu.Player.Abilities.BuyAbility(abilitiesElement.Type);
                        }
                        StoreMenu.StoreAds.ShowAdsEveryBought();
                    }
                    break;
                }
            case eActualDialog.BuyImproveParams:
                {
                    int ImproveParamsType = StoreMenu.Player.ImproveParam.GetImproveParam(StoreMenu.ActualWannaBuyImproParams);
                    // With too few level points this returns before OnClickCancelOffer, so the
                    // dialog stays open and nothing is spent.
                    if (StoreMenu.Player.PlayerData.GetPlayerLVLPoints() < StoreMenu.Player.ImproveParam.GetImproveParamCost(ImproveParamsType))
                        return;

                    // The cost is spent by adding its negative: with 12 points and a cost of 5, 7
                    // remain before the parameter rises by one.
                    StoreMenu.Player.PlayerData.AddLVLPoints(StoreMenu.Player.ImproveParam.GetImproveParamCost(ImproveParamsType) * -1);
                    StoreMenu.Player.ImproveParam.AddImproveParam(StoreMenu.ActualWannaBuyImproParams, 1);
                    StoreMenu.StoreAds.ShowAdsEveryBought();

                    DelegatesManager.OnPlayerImproveMonsterParams.Invoke(StoreMenu.ActualWannaBuyImproParams);
                    break;
                }
        }
        OnClickCancelOffer();
    }
    public void OnClickCancelOffer()
    {
        HideDialogMenu();
        if (ActualDialog == (int)eActualDialog.BuyElement || ActualDialog == (int)eActualDialog.NotAvailable)
            if (StoreMenu.ActualWannaBuyElement != null)
            {
                StoreMenu.DeselectActualDrumElement();
            }
        ActualDialog = (int)eActualDialog.None;
        foreach (GameObject go in StoreMenu.PlayerStoreCamera)
        {
            go.SetActive(true);
        }
    }
}
