/*
 * Confirmation dialog on the achievements screen. Accepting hides the achievements menu and opens
 * the store's in-app purchase menu with argument 0. Both buttons end in OnClickCancelOffer, which
 * hides the dialog and resets ActualDialog to None.
 */
using UnityEngine;
using UnityEngine.UI;

public class MI_AchievementsInfoDialog : DialogMenuController
{
    public enum eActualDialog
    {
        None,
    }

    public void Show(string dialogText, int actualOffer, bool isActiveOk = true, bool isActiveCancel = true)
    {
        ShowDialogMenu(dialogText, actualOffer, isActiveOk, isActiveCancel);
    }

    public void OnClickAcceptOffer()
    {
        MI_Menu.Link.Achievements.Hide();
        MI_Menu.Link.Store.OpenInAppPurchaseMenu(0);
        OnClickCancelOffer();
    }

    public void OnClickCancelOffer()
    {
        HideDialogMenu();
        ActualDialog = (int)eActualDialog.None;
    }
}
