/*
 * Asks the player to confirm opening every lootbox at once. ShowDialog sets ActualDialog to
 * OpenAllLootboxes and shows the prompt. Accepting refreshes the lootbox mesh and starts the
 * automatic opening, while cancelling only refreshes the mesh. Both paths hide the dialog and set
 * ActualDialog back to None.
 */
using UnityEngine;
using UnityEngine.UI;

public class MI_LooboxInfoDialog : DialogMenuController
{
    public enum eActualDialog
    {
        None,
        OpenAllLootboxes,
    }

    public void Show(string dialogText, int actualOffer, bool isActiveOk = true, bool isActiveCancel = true)
    {
        ShowDialogMenu(dialogText, actualOffer, isActiveOk, isActiveCancel);
    }

    public void OnClickAcceptOffer()
    {
        if (ActualDialog == (int)eActualDialog.OpenAllLootboxes)
        {
            MI_Menu.Link.OpenLootbox.UpdateLootboxMesh();
            MI_Menu.Link.OpenLootbox.AutoOpenAllLootboxes();
        }
        HideDialogMenu();
        ActualDialog = (int)eActualDialog.None;
    }

    public void OnClickCancelOffer()
    {
        HideDialogMenu();
        ActualDialog = (int)eActualDialog.None;
        MI_Menu.Link.OpenLootbox.UpdateLootboxMesh();
    }

    public void ShowDialog()
    {
        ActualDialog = (int)eActualDialog.OpenAllLootboxes;
        Show("你真的想打开你所有的战利品箱吗？", (int)eActualDialog.OpenAllLootboxes);
    }
}
