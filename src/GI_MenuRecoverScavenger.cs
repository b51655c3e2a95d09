/*
 * Scavenger recovery screen: Show activates it and sets game status Recover, Hide deactivates it,
 * and SetText fills the body label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GI_MenuRecoverScavenger : MonoBehaviour, IMenu
{
    public Text txtBodyText;

    public void Show()
    {
        gameObject.SetActive(true);
        GameManager.Link.SetGameStatus(GameManager.eGameStatus.Recover);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetText(string text)
    {
        txtBodyText.text = text;
    }
}
