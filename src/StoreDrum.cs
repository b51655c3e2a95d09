/*
 * Drives one store drum: a vertical strip of cells that shows a window onto the list dataElement,
 * centred on the selected element. _actualDrumStep is the selected data index, and cell i shows
 * element i - Middle + step; with step 5, cell First shows element 3 and Middle shows element 5.
 * OnChangedSelectedElement moves the selection and redraws icons, cell states, blank edge cells,
 * the extra top and bottom cells and the discount badge. Trying on an element dresses the player
 * preview and, through OnDrumSelectElement, makes every other drum drop its own try-on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreDrum : MonoBehaviour
{
    /// <summary>
    /// Back sprites for the cell states; sprEmpty is the icon used for cells with no element.
    /// </summary>
    public Sprite sprEmpty;
    public Sprite sprBackBought;
    public Sprite sprBackAvailable;
    public Sprite sprBackUnAvailable;

    Player _player;
    public DrumElement[] Cell;
    public List<IDrumElement> dataElement = new List<IDrumElement>();

    /// <summary>
    /// Cells 0 to 4 form the visible window with the selection at Middle. Cells 5 and 6 are
    /// coloured by the elements three places before and after the selection.
    /// </summary>
    public enum eDrumElement
    {
        First = 0,
        AboveMiddle = 1,
        Middle = 2,
        UnderMiddle = 3,
        Last = 4,
        AdditionalTop = 5,
        AdditionalDown = 6
    }

    public enum eElementStatus
    {
        NotBought = 0,
        Bought = 1
    }

    /// <summary>
    /// Index in dataElement of the selected element.
    /// </summary>
    int _actualDrumStep = 0;

    public Text txtCost;
    /// <summary>
    /// Element count used for the end-of-list checks in ResetEmptyCells and StoreDrumScrolling.
    /// </summary>
    public int MaximumDrumElement = 1;
    /// <summary>
    /// True while the selected element is being tried on. TryOnElement toggles it and
    /// DeselectTryOnElement clears it.
    /// </summary>
    private bool _isTryOn = false;

    bool _isScrollByClick = false;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        AcceptDrumSprites();
        // Makes this drum drop its try-on when another drum starts one.
        GameInterfaceDelegates.OnDrumSelectElement += DeselectSelectedTryOnElement;
    }

    public void AcceptDrumSprites(int selectElement = 0)
    {
        for (int i = 0; i < Cell.Length; i++)
        {
            if (Cell[i].img == null) continue;
            int data_i = (i - (int)eDrumElement.Middle) + _actualDrumStep;
            // Cells mapped past either end of the list get the empty sprite.
            if (data_i >= 0 && data_i < dataElement.Count)
            {
                Cell[i].img.sprite = dataElement[data_i].GetIcon();
            }
            else
            {
                Cell[i].img.sprite = sprEmpty;
            }
        }
    }

    /// <summary>
    /// step is added without a range check, because StoreDrumScrolling refuses moves past the ends
    /// before calling. Element states are drawn first, and ResetEmptyCells then blanks the cells
    /// beyond the list ends, so blanking wins.
    /// </summary>
    public void OnChangedSelectedElement(int step)
    {
        _actualDrumStep += step;
        AcceptDrumSprites(_actualDrumStep);
        for (int i = 0; i < dataElement.Count; i++)
        {
            UpdateElementData(i);
        }

        ResetEmptyCells();
        SetColorAdditionalCells();

        if (GameInterfaceDelegates.OnDrumChangedElement != null)
        {
            GameInterfaceDelegates.OnDrumChangedElement(this);
        }

        if (_isScrollByClick)
        {
            _isScrollByClick = false;
        }

        UpdateDiscountInfo();
    }

    /// <summary>
    /// Shows a badge on the Middle cell for a skin element that has a card discount and is not yet
    /// bought. Each discount unit is 10%, so 3 shows "-30%" with card count "3". For non-skin
    /// elements the badge is left as it was.
    /// </summary>
    private void UpdateDiscountInfo()
    {
        int selectedElement = GetActualSelectElement();
        if (dataElement[selectedElement] is MonsterSkinElement)
        {
            MonsterSkinElement element = (MonsterSkinElement)dataElement[selectedElement];
            int discount = _player.LootboxData.GetSkinElementDiscount(element.PartType,
                new ActiveMonsterSkinElement(element.Category, element.Type, element.Identifier));
            if (discount > 0 && !_player.Skin.IsElementBought(element.PartType,
                element.Category, element.Type, element.Identifier))
            {
                Cell[(int)eDrumElement.Middle].objCards.SetActive(true);
                Cell[(int)eDrumElement.Middle].txtDiscount.gameObject.SetActive(true);
                Cell[(int)eDrumElement.Middle].txtDiscount.text = "-" + (discount * 10) + "%";
                Cell[(int)eDrumElement.Middle].txtCardsCount.text = discount.ToString();
            }
            else
            {
                Cell[(int)eDrumElement.Middle].objCards.SetActive(false);
                Cell[(int)eDrumElement.Middle].txtDiscount.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Cell that holds element 0: Middle minus the selection, floored at 0. Selection 0 gives cell
    /// 2, selection 1 gives cell 1, and 2 or more gives cell 0. Cells before it have no element.
    /// </summary>
    public int GetFirstCellIndex()
    {
        int firstCellIndex = (int)eDrumElement.Middle - GetActualSelectElement();
        if (firstCellIndex < 0)
        {
            firstCellIndex = 0;
        }
        return firstCellIndex;
    }

    /// <summary>
    /// Maps elementID to its cell as elementID + Middle - selection. Results below 0 are clamped to
    /// cell 0, so with selection 5 elements 0 to 3 all land there. The ascending loop in
    /// OnChangedSelectedElement writes element 3 last, which is the element that belongs there.
    /// Cells past the end of Cell are skipped.
    /// </summary>
    public void UpdateElementData(int elementID)
    {
        if (_player == null) return;
        int index = elementID + (int)eDrumElement.Middle - GetActualSelectElement();
        if (index < 0)
        {
            index = 0;
        }
        if (index >= Cell.Length) return;

        IDrumElement element = dataElement[elementID];

        // State precedence is worn, then bought, then available, then locked.
        if (IsElementWeared(elementID))
        {
            WearedElement(index);
        }
        else if (IsElementBought(elementID))
        {
            BoughtElement(index);
        }
        else if (IsElementAvailable(elementID))
        {
            AvailableElement(index);
        }
        else
        {
            UnAvailableElement(index);
        }

        // Only the selected element sets the cost text, using its undiscounted cost.
        if (elementID == GetActualSelectElement())
        {
            txtCost.text = element.GetCost().ToString();
        }

        ResetEmptyCells();

        UpdateDiscountInfo();
    }

    /// <summary>
    /// Toggles trying on the selected element. Turning it on first raises OnDrumSelectElement so
    /// other drums deselect. It then puts a skin element on the matching body part of the player.
    /// Any element kind still sets the flag and outlines the Middle cell.
    /// </summary>
    public void TryOnElement()
    {
        int elementID = GetActualSelectElement();
        if (_isTryOn)
        {
            DeselectTryOnElement(elementID);
        }
        else
        {
            if (dataElement[elementID] is MonsterSkinElement)
            {
                if (GameInterfaceDelegates.OnDrumSelectElement != null)
                {
                    GameInterfaceDelegates.OnDrumSelectElement(this);
                }

                MonsterSkinElement element = (MonsterSkinElement)dataElement[elementID];
                MonsterSkin.eSkinCategory category = element.Category;
                MonsterSkin.eSkinType type = element.Type;
                int skinIdentifier = element.Identifier;

                switch (element.PartType)
                {
                    case MonsterSkin.eSkinElement.Body:
                        _player.Skin.PutOnBody(category, type, skinIdentifier, true);
                        break;
                    case MonsterSkin.eSkinElement.ForeLimbs:
                        _player.Skin.PutOnForeLimbs(category, type, skinIdentifier, true);
                        break;
                    case MonsterSkin.eSkinElement.HindLimbs:
                        _player.Skin.PutOnHindLimbs(category, type, skinIdentifier, true);
                        break;
                    case MonsterSkin.eSkinElement.Misc:
                        _player.Skin.PutOnMisc(category, type, skinIdentifier, true);
                        break;
                }
            }

            _isTryOn = true;
            Cell[(int)eDrumElement.Middle].obj.GetComponent<Outline>().enabled = true;

            if (GameInterfaceDelegates.OnDrumSelectedElement != null)
            {
                GameInterfaceDelegates.OnDrumSelectedElement(this);
            }
        }
    }

    /// <summary>
    /// Handler for OnDrumSelectElement. It ignores this drum's own event, so the drum's new try-on
    /// is kept.
    /// </summary>
    void DeselectSelectedTryOnElement(StoreDrum drum)
    {
        if (drum == this)
        {
            return;
        }
        DeselectTryOnElement(GetActualSelectElement());
    }

    /// <summary>
    /// Does nothing unless a try-on is active. Clears the try-on slot of the element's part by
    /// setting its SkinIndex to -1, then rebuilds the skin. StoreDrumScrolling calls it on every
    /// frame while the drum moves.
    /// </summary>
    public void DeselectTryOnElement(int elementID)
    {
        if (_isTryOn == true)
        {
            if (dataElement[elementID] is MonsterSkinElement)
            {
                MonsterSkinElement element = (MonsterSkinElement)dataElement[elementID];
                _player.Skin.TryOnSkinElement[(int)element.PartType].SkinIndex = -1;
                _player.Skin.UpdateSkin(true);
            }

            Cell[(int)eDrumElement.Middle].obj.GetComponent<Outline>().enabled = false;
            _isTryOn = false;

            if (GameInterfaceDelegates.OnDrumDeselectedElement != null)
            {
                GameInterfaceDelegates.OnDrumDeselectedElement(this);
            }
        }
    }

    /// <summary>
    /// Blanks the cells that fall outside the list: cells before GetFirstCellIndex, Last when the
    /// selection is second to last, and UnderMiddle and Last when it is the last. With
    /// MaximumDrumElement 10 and selection 9, cells 3 and 4 are blanked.
    /// </summary>
    void ResetEmptyCells()
    {
        if (GetFirstCellIndex() > (int)eDrumElement.First)
        {
            for (int i = 0; i < GetFirstCellIndex(); i++)
            {
                EmptyElement(i);
            }
        }

        if (GetActualSelectElement() == MaximumDrumElement - 2)
        {
            EmptyElement((int)eDrumElement.Last);
        }
        else if (GetActualSelectElement() == MaximumDrumElement - 1)
        {
            EmptyElement((int)eDrumElement.UnderMiddle);
            EmptyElement((int)eDrumElement.Last);
        }
    }

    bool IsCellEmpty(int cellID)
    {
        if (Cell[cellID].img.sprite == null || Cell[cellID].img.sprite == sprEmpty)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Colours the extra cells by the elements three places before (top) and after (down) the
    /// selection, and hides a cell when no element exists there. Worn is shown the same as bought
    /// here.
    /// </summary>
    public void SetColorAdditionalCells()
    {
        Cell[(int)eDrumElement.AdditionalTop].obj.SetActive(true);
        if (!IsElementExist(GetActualSelectElement() - 3))
        {
            Cell[(int)eDrumElement.AdditionalTop].backimg.sprite = sprBackBought;
            Cell[(int)eDrumElement.AdditionalTop].obj.SetActive(false);
        }
        else if (IsElementBought(GetActualSelectElement() - 3))
        {
            Cell[(int)eDrumElement.AdditionalTop].backimg.sprite = sprBackBought;
        }
        else if (IsElementAvailable(GetActualSelectElement() - 3))
        {
            Cell[(int)eDrumElement.AdditionalTop].backimg.sprite = sprBackAvailable;
        }
        else
        {
            Cell[(int)eDrumElement.AdditionalTop].backimg.sprite = sprBackUnAvailable;
        }

        Cell[(int)eDrumElement.AdditionalDown].obj.SetActive(true);
        if (!IsElementExist(GetActualSelectElement() + 3))
        {
            Cell[(int)eDrumElement.AdditionalDown].backimg.sprite = sprBackBought;
            Cell[(int)eDrumElement.AdditionalDown].obj.SetActive(false);
        }
        else if (IsElementBought(GetActualSelectElement() + 3))
        {
            Cell[(int)eDrumElement.AdditionalDown].backimg.sprite = sprBackBought;
        }
        else if (IsElementAvailable(GetActualSelectElement() + 3))
        {
            Cell[(int)eDrumElement.AdditionalDown].backimg.sprite = sprBackAvailable;
        }
        else
        {
            Cell[(int)eDrumElement.AdditionalDown].backimg.sprite = sprBackUnAvailable;
        }
    }

    bool IsElementExist(int elementID)
    {
        if (elementID < 0 || elementID >= dataElement.Count)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Indices at or past the end of the list count as not bought.
    /// </summary>
    internal bool IsElementBought(int elementID)
    {
        if (elementID >= dataElement.Count)
        {
            return false;
        }

        if (dataElement[elementID].GetStatus() == eElementStatus.Bought)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A skin element counts as worn when it is bought and the player currently wears it. An
    /// ability element counts as worn when it is bought and its list index equals the player's
    /// selected ability, so ability lists must follow the ability enum order.
    /// </summary>
    internal bool IsElementWeared(int elementID)
    {
        if (elementID >= dataElement.Count)
        {
            return false;
        }

        if (dataElement[elementID] is MonsterSkinElement)
        {
            MonsterSkinElement element = (MonsterSkinElement)dataElement[elementID];
            MonsterSkin.eSkinCategory category = element.Category;
            MonsterSkin.eSkinType type = element.Type;
            MonsterSkin.eSkinElement partType = element.PartType;
            int skinIdentifier = element.Identifier;

            if (element.Status == MonsterSkinElement.eElementStatus.Bought && _player.Skin.IsElementWear(partType,
                category, type, skinIdentifier))
            {
                return true;
            }
        }
        else if (dataElement[elementID] is AbilitiesElement)
        {
            AbilitiesElement element = (AbilitiesElement)dataElement[elementID];
            if (element.Status == StoreDrum.eElementStatus.Bought && (int)_player.Abilities.selectedAbility == elementID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlock rule: index 0 and below are always available. Later elements are available only once
    /// the previous element is bought, and indices past the end are not available.
    /// </summary>
    internal bool IsElementAvailable(int elementID)
    {
        if (elementID < 1)
        {
            return true;
        }

        if (elementID >= dataElement.Count)
        {
            return false;
        }

        if (dataElement[elementID - 1].GetStatus() == eElementStatus.Bought)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies the card discount in 10% units with integer arithmetic: cost 250 with discount 3
    /// gives 250 - 750 / 10 = 175. Non-skin elements return the full cost.
    /// </summary>
    internal int GetCostActualSelectedElement()
    {
        int elementID = GetActualSelectElement();
        if (dataElement[elementID] is MonsterSkinElement)
        {
            MonsterSkinElement element = (MonsterSkinElement)dataElement[elementID];
            int discount = _player.LootboxData.GetSkinElementDiscount(element.PartType,
                new ActiveMonsterSkinElement(element.Category, element.Type, element.Identifier));
            return dataElement[elementID].GetCost() - ((dataElement[elementID].GetCost()) * discount / 10);
        }
        return dataElement[elementID].GetCost();
    }

    public bool IsSelectedAnyElement()
    {
        if (_isTryOn)
        {
            return true;
        }

        return false;
    }

    public int GetActualSelectElement()
    {
        return _actualDrumStep;
    }

    /// <summary>
    /// Sets the selection without redrawing any cell.
    /// </summary>
    public void SetActualSelectElement(int value)
    {
        _actualDrumStep = value;
    }

    /// <summary>
    /// These cell-state setters return early for a cell that lacks the checked child object
    /// (objLocked, or objActived in WearedElement), leaving that cell untouched.
    /// </summary>
    public void UnAvailableElement(int cellID)
    {
        if (Cell[cellID].objLocked == null)
        {
            return;
        }
        Cell[cellID].objLocked.SetActive(true);
        Cell[cellID].objActived.SetActive(false);
        Cell[cellID].backimg.sprite = sprBackUnAvailable;
        Cell[cellID].obj.SetActive(true);
    }

    public void AvailableElement(int cellID)
    {
        if (Cell[cellID].objLocked == null)
        {
            return;
        }
        Cell[cellID].objLocked.SetActive(false);
        Cell[cellID].objActived.SetActive(false);
        Cell[cellID].backimg.sprite = sprBackAvailable;
        Cell[cellID].obj.SetActive(true);
    }

    public void BoughtElement(int cellID)
    {
        if (Cell[cellID].objLocked == null)
        {
            return;
        }
        Cell[cellID].objLocked.SetActive(false);
        Cell[cellID].objActived.SetActive(false);
        Cell[cellID].backimg.sprite = sprBackBought;
        Cell[cellID].obj.SetActive(true);
    }

    public void WearedElement(int cellID)
    {
        if (Cell[cellID].objActived == null)
        {
            return;
        }
        Cell[cellID].objLocked.SetActive(false);
        Cell[cellID].objActived.SetActive(true);
        Cell[cellID].backimg.sprite = sprBackBought;
        Cell[cellID].obj.SetActive(true);
    }

    /// <summary>
    /// Hides the cell and its markers and resets its back to sprBackBought.
    /// </summary>
    public void EmptyElement(int cellID)
    {
        if (Cell[cellID].objLocked == null)
        {
            return;
        }
        Cell[cellID].objLocked.SetActive(false);
        Cell[cellID].objActived.SetActive(false);
        Cell[cellID].obj.SetActive(false);
        Cell[cellID].backimg.sprite = sprBackBought;
    }
}
