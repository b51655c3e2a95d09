using TMPro;
using UnityEngine;

public class MI_PerksChooseDialog : DialogMenuController
{

    public int PerkLevel;
    public int PerkSlot;

    /// <summary>
    /// При нажатии на кнопку draw (OK).
    /// </summary>
    public void OnClickAcceptOffer()
    {
        Player player = MI_Menu.Link.player;

        // Если это текущий открытый или заблокированный слот, то пользователю ничего дополнительно делать не надо.
        if (player.Perks.SelectedPerks[PerkLevel, PerkSlot] == 0 || player.Perks.SelectedPerks[PerkLevel, PerkSlot] == 2)
            return;

        // Выбираем перк и загружаем новое меню.
        player.Perks.SelectPerk(PerkLevel, PerkSlot);
        MI_Menu.Link.Ranks.FormatingMenu();

        OnClickCancelOffer();
    }

    /// <summary>
    /// При нажатии на кнопку cancel (cancel).
    /// </summary>
    public void OnClickCancelOffer()
    {
        HideDialogMenu();
    }

}
