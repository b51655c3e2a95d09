/*
 * Draws the rank and perk ladder from the current player's rank, step and SelectedPerks table, one
 * element row per rank index. FormatingMenu fills every row in a fixed order: perk slots, rank
 * cell, connecting delimiter, then dimming of the unchosen slot. A perk value of 0 reads as
 * inactive, 1 as available and 2 as chosen; clicking an available slot in a row with nothing
 * chosen opens the confirmation dialog with the level and slot stored on it. Show sets the player,
 * so drawing does nothing before it runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ranks
{
    public class MI_MenuRanks : MonoBehaviour, IMenu
    {
        public MI_PerksChooseDialog DialogMenu;
        [Space(5)]
        public RanksAndPerksManager.UIParents[] Elements;

        private Player _player;

        /// <summary>
        /// Draws the menu at start with the confirmation dialog hidden.
        /// </summary>
        private void Start()
        {
            Debug.Log("Ranks------MI_MenuRanks=======>");
            Show();
            DialogMenu.HideDialogMenu();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Player re-read and every row redrawn on each Show.
        /// </summary>
        public void Show()
        {
            _player = MI_Menu.Link.player;
            gameObject.SetActive(true);
            FormatingMenu();
        }

        public void FormatingMenu()
        {
            if (_player == null || _player.Perks == null)
                return;

            for (int i = 0; i < Elements.Length; i++)
            {
                SetPerks(i);
                SetRanks(i);
                SetDelimiters(i);
                SetUnselectedElementAlpha(i);
            }

            // The last row has no row after it, so its centre connector is hidden.
            Elements[Elements.Length - 1].Delimiter.Center.gameObject.SetActive(false);

        }

        /// <summary>
        /// With a step count of 5, rows below the rank show "5/5", the current row shows GetStep()
        /// such as "2/5", and higher rows show "0/5".
        /// </summary>
        private void SetRanks(int i)
        {
            if (_player.Ranks.GetRank() > i)
            {
                Elements[i].Rank.Background.sprite = RanksAndPerksManager.Link.sprRanksBack.Available;
                Elements[i].Rank.Icon.sprite = RanksAndPerksManager.Link.sprRanksIcon[i].Active;
                Elements[i].Rank.Text.text = RanksAndPerksManager.Link.GetStepBetweenRanks(i) + "/" + RanksAndPerksManager.Link.GetStepBetweenRanks(i);
            }
            else if (_player.Ranks.GetRank() == i)
            {
                Elements[i].Rank.Background.sprite = RanksAndPerksManager.Link.sprRanksBack.Active;
                Elements[i].Rank.Icon.sprite = RanksAndPerksManager.Link.sprRanksIcon[i].Active;
                Elements[i].Rank.Text.text = _player.Ranks.GetStep() + "/" + RanksAndPerksManager.Link.GetStepBetweenRanks(i);
            }
            else
            {
                Elements[i].Rank.Background.sprite = RanksAndPerksManager.Link.sprRanksBack.InActive;
                Elements[i].Rank.Icon.sprite = RanksAndPerksManager.Link.sprRanksIcon[i].InActive;
                Elements[i].Rank.Text.text = "0/" + RanksAndPerksManager.Link.GetStepBetweenRanks(i);
            }
        }
        /// <summary>
        /// In SetPerks any value other than 0 or 1 draws the active sprites.
        /// </summary>
        private void SetPerks(int i)
        {
            for (int j = 0; j < Elements[i].Perks.Length; j++)
            {
                if (Elements[i].Perks[j].Background == null || Elements[i].Perks[j].Icon == null || Elements[i].Perks[j].Text == null)
                    continue;

                if (_player.Perks.SelectedPerks.Length <= i)
                    continue;

                if (_player.Perks.SelectedPerks[i, j] == 0)
                {
                    Elements[i].Perks[j].Background.sprite = RanksAndPerksManager.Link.sprPerksBack.InActive;
                    Elements[i].Perks[j].Icon.sprite = RanksAndPerksManager.Link.sprPerksIcon[i].InActive[j];
                }
                else if (_player.Perks.SelectedPerks[i, j] == 1)
                {
                    Elements[i].Perks[j].Background.sprite = RanksAndPerksManager.Link.sprPerksBack.Available;
                    Elements[i].Perks[j].Icon.sprite = RanksAndPerksManager.Link.sprPerksIcon[i].Available[j];
                }
                else
                {
                    Elements[i].Perks[j].Background.sprite = RanksAndPerksManager.Link.sprPerksBack.Active;
                    Elements[i].Perks[j].Icon.sprite = RanksAndPerksManager.Link.sprPerksIcon[i].Active[j];
                }
                Elements[i].Perks[j].Text.text = RanksAndPerksManager.GetPerkDescription(i, j);

                // Copies for the lambda; captured loop variables would hold their final values
                // when clicked.
                int perkLevel = i;
                int perkSlot = j;

                // Cleared first because each Show redraws, which would otherwise stack handlers.
                Elements[i].Perks[j].Background.transform.parent.GetComponent<Button>().onClick.RemoveAllListeners();
                Elements[i].Perks[j].Background.transform.parent.GetComponent<Button>().onClick.AddListener(() => { SelectPerk(perkLevel, perkSlot); });
            }
        }

        /// <summary>
        /// Ignores inactive slots and rows with a chosen slot; otherwise passes level, slot and
        /// icon to the dialog and asks to confirm the coloured perk description.
        /// </summary>
        private void SelectPerk(int perkLevel, int perkSlot)
        {
            if (_player.Perks.SelectedPerks[perkLevel, perkSlot] == 0)
                return;
            for (int l = 0; l < 2; l++)
            {
                if (_player.Perks.SelectedPerks[perkLevel, l] == 2)
                    return;
            }

            DialogMenu.PerkLevel = perkLevel;
            DialogMenu.PerkSlot = perkSlot;
            DialogMenu.AddImageToDialogMenu(Elements[perkLevel].Perks[perkSlot].Icon.sprite, 1);
            DialogMenu.ShowDialogMenu("你真的想选择: <color=#317642FF>" + RanksAndPerksManager.GetPerkDescription(perkLevel, perkSlot) + "</color>?", 1, true, true);
        }

        /// <summary>
        /// Row i's choice colours the connector stored on row i-1: one chosen slot makes the centre
        /// and that side active and the other side available, none chosen makes all three active.
        /// Row 0's own pass always sets it inactive first, so the loop must run upward.
        /// </summary>
        private void SetDelimiters(int i)
        {
            if (_player.Ranks.GetRank() >= i && i - 1 >= 0)
            {
                int preIndex = i - 1;
                if (_player.Perks.SelectedPerks[i, 0] == 2 || _player.Perks.SelectedPerks[i, 1] == 2)
                {
                    Elements[preIndex].Delimiter.Center.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                    if (_player.Perks.SelectedPerks[i, 0] == 2)
                        Elements[preIndex].Delimiter.Left.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                    else
                        Elements[preIndex].Delimiter.Left.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Available;
                    if(_player.Perks.SelectedPerks[i, 1] == 2)
                        Elements[preIndex].Delimiter.Right.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                    else
                        Elements[preIndex].Delimiter.Right.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Available;
                }
                else
                {
                    Elements[preIndex].Delimiter.Center.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                    Elements[preIndex].Delimiter.Left.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                    Elements[preIndex].Delimiter.Right.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.Active;
                }
            }
            // With rank 2, rows 0 and 1 are recoloured by rows 1 and 2, while rows 2 and up stay
            // inactive.
            if(_player.Ranks.GetRank() <= i || i - 1 < 0)
            {
                Elements[i].Delimiter.Center.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.InActive;
                Elements[i].Delimiter.Left.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.InActive;
                Elements[i].Delimiter.Right.sprite = RanksAndPerksManager.Link.sprPerksDelimiters.InActive;
            }
        }

        /// <summary>
        /// With one slot chosen and the other available, the other slot's button group is drawn at
        /// 0.4 alpha.
        /// </summary>
        void SetUnselectedElementAlpha(int i)
        {
            if(_player.Perks.SelectedPerks[i,0] == 1 && _player.Perks.SelectedPerks[i, 1] == 2)
            {
                Elements[i].Perks[0].Background.transform.parent.GetComponent<CanvasGroup>().alpha = 0.4f;
            }
            else if (_player.Perks.SelectedPerks[i, 0] == 2 && _player.Perks.SelectedPerks[i, 1] == 1)
            {
                if (Elements[i].Perks[1].Background != null)
                {
                    Elements[i].Perks[1].Background.transform.parent.GetComponent<CanvasGroup>().alpha = 0.4f;
                }
            }
        }
    }
}
