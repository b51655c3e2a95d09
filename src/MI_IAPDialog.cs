/*
 * Confirmation dialog for buying a skin set the player already partly owns.
 * MI_SubMenuInAppPurchase.BuySkinSet sets PurchaseID and shows the dialog with SkinSets. Accepting
 * buys product pSkinSet[PurchaseID, 0] and closes the purchase menus. Accept and cancel both hide
 * the dialog and set ActualDialog back to None.
 */
using UnityEngine;
using UnityEngine.UI;
using IAP;

public class MI_IAPDialog : DialogMenuController
{
    public enum eActualDialog
    {
        None,
        SkinSets,
    }

    public int PurchaseID;

    public void Show(string dialogText, int actualOffer, bool isActiveOk = true, bool isActiveCancel = true)
    {
        // Every object in the store's PlayerStoreCamera list is deactivated before the dialog is
        // shown.
        foreach (GameObject element in MI_Menu.Link.Store.PlayerStoreCamera)
        {
            element.SetActive(false);
        }

        ShowDialogMenu(dialogText, actualOffer, isActiveOk, isActiveCancel);
    }

    public void OnClickAcceptOffer()
    {
        switch ((eActualDialog)ActualDialog)
        {
            case eActualDialog.SkinSets:
                if (MI_Menu.Link.Store != null)
                {
                    MI_Menu.Link.Store.subInAppPurchases.IAPManager.BuyProductID(InAppManager.pSkinSet[PurchaseID, 0]);
                    MI_Menu.Link.Store.subInAppPurchases.gameObject.SetActive(false);
                    MI_Menu.Link.Store.HideAllSubMenu();
                }
                break;
            default:
                break;
        }

        OnClickCancelOffer();
    }

    public void OnClickCancelOffer()
    {
        HideDialogMenu();
        ActualDialog = (int)eActualDialog.None;
    }
}
