using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the confirmation dialogs: shows a text with OK and Cancel buttons, and remembers which
/// offer it is showing in ActualDialog.
/// </summary>
public class DialogMenuController : MonoBehaviour
{
    public StructDialogMenu DialogMenu;

    public int ActualDialog;

    public void ShowDialogMenu(string text, int actualOffer, bool isActiveOk = true, bool isActiveCancel = true)
    {
        ActualDialog = actualOffer;
        DialogMenu.Text.text = text;
        DialogMenu.OkButton.SetActive(isActiveOk);
        DialogMenu.CancelButton.SetActive(isActiveCancel);
        DialogMenu.ObjectMenu.SetActive(true);
    }

    /// <summary>
    /// Images added for one dialog are hidden with it.
    /// </summary>
    public void HideDialogMenu()
    {
        DialogMenu.ObjectMenu.SetActive(false);
        foreach (GameObject image in DialogMenu.objImage)
        {
            image.SetActive(false);
        }
    }

    public void AddImageToDialogMenu(Sprite sprite, int index)
    {
        DialogMenu.objImage[index].GetComponent<Image>().sprite = sprite;
        DialogMenu.objImage[index].SetActive(true);
    }
}
