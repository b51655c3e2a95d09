/*
 * Builds and refreshes the achievements screen. Start creates one row per entry in
 * AchievementsManager.Link.Achievements. Each row is later found by casting an Achievement.eType
 * to an index into AchievementItems, so the code relies on manager entry i having Name equal to
 * (eType)i. Each Update* method reads the player's AchievementStatus and sets one visual part of a
 * row, and SortingAchievements then reorders the rows as siblings under the list content. Handlers
 * subscribed while the object is enabled refresh rows when achievement data or lootbox counts
 * change. Show and Hide toggle the panel together with the lootbox camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Описание основной логики в меню для достижений
/// </summary>
public class MI_MenuAchievements : MonoBehaviour, IMenu {
	
	public Camera LootboxCamera;

	public MI_AchievementsInfoDialog InfoDialog;
    public GameObject PrefabAchievementItem;
	public Transform trsAchievementsListContent;
	/// <summary>
	/// Indexed by (int)Achievement.eType. A row's position in this list, not its sibling order in
	/// the hierarchy, identifies it, so re-sorting the hierarchy does not break lookups.
	/// </summary>
	private List <UIAchievementsItem> AchievementItems = new List<UIAchievementsItem>();

	/// <summary>
	/// Indexed by UIAchievementsItem.eProgressType values: the active sprite marks received levels
	/// and the normal sprite marks the rest.
	/// </summary>
	public Sprite[]	sprProgressBar;
	public Sprite 	sprBackAchievementNormal;
	public Sprite 	sprBackAchievementFinal;
	/// <summary>
	/// Indexed by the achievement's actual level, with a fallback to element 4 for level 5.
	/// </summary>
	public Sprite[]	sprIconBack;
	
	[Header("Lootboxes")]
	public Text[] 	txtLootboxCount;
	
	/// <summary>
	/// Assigned in Start. Until then Show skips the achievement refresh and UpdateLootboxCountText
	/// returns early.
	/// </summary>
	private Player _player;
	
	void Start()
	{
		// The player is resolved before the list is built because every row update reads
		// _player.AchievementData.
		_player = GameObject.FindGameObjectWithTag("Player").GetComponent <Player>();
        CreateUIAchievementsList();
        UpdateAllLootboxCountText();
	}
	
	/// <summary>
    /// Создаёт весь список достижений и сортирует с учетом статуса
    /// </summary>
    private void CreateUIAchievementsList()
    {
        for (int i = 0; i < AchievementsManager.Link.Achievements.Count; i++)
        {
            // The row is parented to the list content and its local position is reset so the
            // layout starts from the origin.
            GameObject objItem = Instantiate(PrefabAchievementItem, Vector3.zero, Quaternion.identity, trsAchievementsListContent);
			objItem.transform.localPosition = new Vector3(0f,0f,0f);
            var UIitem = objItem.GetComponent<UIAchievementsItem>();            
            UIitem.txtName.text = AchievementsManager.Link.GetName((Achievement.eType)i);
            UIitem.imgIcon.sprite = AchievementsManager.Link.GetIcon((Achievement.eType)i);
            UIitem.AchievType = (Achievement.eType)i;
            AchievementItems.Add(UIitem);
			
			// All earlier rows already exist, so these calls index the row just added, as long as
			// the entry's Name equals (eType)i.
			UpdateAchievementDescription (AchievementsManager.Link.Achievements[i].Name);
			UpdateAchievementProgress (AchievementsManager.Link.Achievements[i].Name);
			UpdateAchievementBackground (AchievementsManager.Link.Achievements[i].Name);
			UpdateAchievementIconBackground (AchievementsManager.Link.Achievements[i].Name);
			UpdateAchievementAwardIcon (AchievementsManager.Link.Achievements[i].Name);

            // These four types are matched by comparing enum names as strings. Their rows stay in
            // AchievementItems and are still updated, but they are inactive and not shown.
            if (AchievementsManager.Link.Achievements[i].Name.ToString() == Achievement.eType.Socializer.ToString()
             || AchievementsManager.Link.Achievements[i].Name.ToString() == Achievement.eType.Critic.ToString()
             || AchievementsManager.Link.Achievements[i].Name.ToString() == Achievement.eType.Fan.ToString() 
             || AchievementsManager.Link.Achievements[i].Name.ToString() == Achievement.eType.Watcher.ToString()            
             )
            {
                UIitem.gameObject.SetActive(false);
            }
        }

        // Sorting runs once every row exists, because the sibling indices it assigns assume the
        // full set of rows.
        SortingAchievements();
    }
	
	/// <summary>
    /// Обновляет текст кол-ва лутбоксов
    /// </summary>
    private void UpdateAllLootboxCountText()
    {
        // Slot i of txtLootboxCount is treated as the text for (LootboxManager.eType)i, so the
        // array must follow that enum's order.
        for (int i = 0; i < txtLootboxCount.Length; i++)
        {
            UpdateLootboxCountText((LootboxManager.eType)i);
        }
    }
    
    /// <summary>
    /// Обновляет только тект переданного объекта
    /// </summary>    
    private void UpdateLootboxCountText(LootboxManager.eType type)
    {
        // Unassigned text slots are skipped, so the array may have gaps.
        if (txtLootboxCount[(int)type] == null)
            return;

        if ((_player == null) || (_player.LootboxData == null))
            return;

        txtLootboxCount[(int)type].text = "" + _player.LootboxData.GetCountLootBox(type);
    }
	
    /// <summary>
    /// Обновляет фон иконки достижения
    /// </summary>
    public void UpdateAchievementIconBackground(Achievement.eType Achiev)
    {
        UIAchievementsItem UIAchiev = AchievementItems[(int)Achiev];
        AchievementStatus AchievStatus = _player.AchievementData.GetAchievementStatus(Achiev);

        // A level below the sprite count indexes the array directly; for example, with 5 sprites
        // level 3 uses sprIconBack[3]. Level 5 uses sprIconBack[4]. Any other out-of-range level
        // leaves the sprite unchanged.
        if (AchievStatus.GetActualLevel() < sprIconBack.Length)
        {
            UIAchiev.imgBackIcon.sprite = sprIconBack[AchievStatus.GetActualLevel()];
        }
        else if (AchievStatus.GetActualLevel() == 5)
        {
            UIAchiev.imgBackIcon.sprite = sprIconBack[4];
        }
    }

    /// <summary>
    /// Обновляет задний фон достижения
    /// </summary>
    public void UpdateAchievementBackground(Achievement.eType Achiev)
    {
        UIAchievementsItem UIAchiev = AchievementItems[(int)Achiev];
        AchievementStatus AchievStatus = _player.AchievementData.GetAchievementStatus(Achiev);
        
		// The final background shows only when the last level index (GetMaxLevel()-1) is received
		// and its bonus is grabbed; for a max level of 5 this checks index 4.
		if(AchievStatus.GetReceivedStatus(AchievementsManager.Link.Achievements[(int)Achiev].GetMaxLevel()-1) == AchievementStatus.ReceivedStatus.ReceivedAndGrabbedBonus)
		{
			UIAchiev.imgBackAchiev.sprite = sprBackAchievementFinal;
		}
		else {
			UIAchiev.imgBackAchiev.sprite = sprBackAchievementNormal;
		}
		
    }

    /// <summary>
    /// Обновляет описание достижения
    /// </summary>
    public void UpdateAchievementDescription(Achievement.eType Achiev)
    {
        AchievementStatus AchievStatus = _player.AchievementData.GetAchievementStatus(Achiev);
        // The description is built for the next level to reach, and the check below replaces it
        // with a fixed message once the last index of LevelValue is received.
        string strValue = AchievementsManager.Link.GetDescription(Achiev, _player.AchievementData.GetNextAchievementLevel(Achiev));

        if (AchievStatus.IsAlreadyReceived(Achiev, AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count - 1) == true)
        {
            strValue = "你已经达到了所有的目标" + "！";
        }

		AchievementItems[(int)Achiev].txtDescription.text = strValue;
    }

    /// <summary>
    /// Обновляет прогресс достижения
    /// </summary>
    public void UpdateAchievementProgress(Achievement.eType Achiev)
    {
        // Each level has one image, so the row's list must hold at least LevelValue.Count images.
        // Images beyond that count are left as they are.
        List <Image> imgProgressBar = AchievementItems[(int)Achiev].imgProgressItems;
        
        for (int i = 0; i < AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count; i++)
        {
			imgProgressBar[i].gameObject.SetActive(true);
			
            if (_player.AchievementData.GetAchievementStatus(Achiev).IsAlreadyReceived(Achiev, i) == true)
            {
                imgProgressBar[i].sprite = sprProgressBar[(int)UIAchievementsItem.eProgressType.active];
            }
            else
            {
                imgProgressBar[i].sprite = sprProgressBar[(int)UIAchievementsItem.eProgressType.normal];
            }
        }
    }

    /// <summary>
    /// Обновляет иконку лутбокса получаемого за достижение
    /// </summary>
    public void UpdateAchievementAwardIcon(Achievement.eType Achiev)
    {
        AchievementStatus AchievStatus = _player.AchievementData.GetAchievementStatus(Achiev);
		// Level 5 with the last bonus grabbed shows an empty icon and no pick-up label. Level 0
		// shows the first lootbox sprite faded.
		int actLevel = AchievStatus.GetActualLevel();

        if ((actLevel == 5) && (AchievStatus.GetReceivedStatus(actLevel-1) == AchievementStatus.ReceivedStatus.ReceivedAndGrabbedBonus))
        {
            AchievementItems[(int)Achiev].imgAward.sprite = LootboxManager.Link.sprEmpty;
			AchievementItems[(int)Achiev].txtPickUp.gameObject.SetActive(false);
        }
        else if(actLevel == 0)
        {
            AchievementItems[(int)Achiev].imgAward.sprite = LootboxManager.Link.sprLootbox[0];
			AchievementItems[(int)Achiev].imgAward.color = new Color(1f, 1f, 1f, 0.5f);
			AchievementItems[(int)Achiev].txtPickUp.gameObject.SetActive(false);
        }        
		else
		{
			// If the last reached level (actLevel-1) is received but its bonus is not grabbed,
			// that level's lootbox is shown opaque with the pick-up label. For example, at
			// actLevel 2 it is level index 1. Otherwise the next level's lootbox is shown faded.
			if (AchievStatus.GetReceivedStatus(actLevel - 1) == AchievementStatus.ReceivedStatus.Received)
			{
				AchievementItems[(int)Achiev].imgAward.sprite = LootboxManager.Link.sprLootbox[(int)LootboxManager.Link.GetLootboxLevelForAchievement(actLevel - 1)];
				AchievementItems[(int)Achiev].imgAward.color = new Color(1f, 1f, 1f, 1f);
				AchievementItems[(int)Achiev].txtPickUp.gameObject.SetActive(true);
			}
			else {
				AchievementItems[(int)Achiev].imgAward.sprite = LootboxManager.Link.sprLootbox[(int)LootboxManager.Link.GetLootboxLevelForAchievement(actLevel)];
				AchievementItems[(int)Achiev].imgAward.color = new Color(1f, 1f, 1f, 0.5f);
				AchievementItems[(int)Achiev].txtPickUp.gameObject.SetActive(false);
			}
		}        
    }
	
    /// <summary>
    /// Расставляет все достижения в соответствии с их статусами
    /// </summary>
    public void SortingAchievements()
    {
        // Counts achievements moved to the end earlier in this pass. Each one shifts the in-order
        // positions of later rows down by one so they close the gap.
        int FinishOffset = 0;
        
		
        foreach (AchievementStatus item in _player.AchievementData.Achievement)
        {
            AchievementStatus AchievStatus = _player.AchievementData.GetAchievementStatus(item.Name);
            // Levels are checked in order. The first Received level sends the row to the top. A
            // grabbed bonus at the last level sends it to the end. Any other level places it at
            // its enum value minus FinishOffset; for example, enum value 3 with two finished rows
            // before it goes to sibling index 1.
            for (int i = 0; i < AchievementsManager.Link.Achievements[(int)AchievStatus.Name].LevelValue.Count; i++)
            {
                if (AchievStatus.GetReceivedStatus(i) == AchievementStatus.ReceivedStatus.Received)
                {
                    SetOrderPosition(AchievStatus.Name, -1);
                    break;
                }
                if (AchievStatus.GetReceivedStatus(i) == AchievementStatus.ReceivedStatus.ReceivedAndGrabbedBonus)
                {
                    // A grabbed bonus below the last level does not finish the achievement, so the
                    // loop continues to the next level.
                    if ((i + 1) == AchievementsManager.Link.Achievements[(int)AchievStatus.Name].GetMaxLevel())
                    {
                        SetOrderPosition(AchievStatus.Name, 999);
                        FinishOffset += 1;
                        break;
                    }
                }
                SetOrderPosition(AchievStatus.Name, (int)AchievStatus.Name - FinishOffset);
            }
        }
    }

    /// <summary>
    /// Задает порядок объектов в массиве UIAchievementItems
    /// Где -1 на первое место, 999 на последнее место, 
    /// а остальные места в порядке в которых они были созданы
    /// </summary>
    public void SetOrderPosition(Achievement.eType Achiev, int position)
    {
        // -1 and 999 are sentinels, not indices; every other value is used directly as a sibling
        // index.
        if (position == -1)
        {
            AchievementItems[(int)Achiev].gameObject.transform.SetAsFirstSibling();
        }
        else if (position == 999)
        {
            AchievementItems[(int)Achiev].gameObject.transform.SetAsLastSibling();
        }
        else
        {
            AchievementItems[(int)Achiev].gameObject.transform.SetSiblingIndex(position);
        }
    }

    /// <summary>
    /// Метод вызывается при получении награды за достижение
    /// </summary>
    private void OnPlayerReceivedAchievement(Achievement.eType Achiev, int level)
    {
        // Re-sorting comes after the refresh because the new status can move the row to the top or
        // the end.
        UpdateAchievementDescription(Achiev);
        UpdateAchievementProgress(Achiev);
        UpdateAchievementIconBackground(Achiev);
        UpdateAchievementAwardIcon(Achiev);        
        SortingAchievements();
    }    

    /// <summary>
    /// Метод вызывается при изменении статуса достижения
    /// </summary>
    private void OnAchievementDataChanged(Achievement.eType Achiev)
    {
        // The order is refreshed first, then only the background and award icon of the changed
        // row.
        SortingAchievements();
		UpdateAchievementBackground(Achiev);
        UpdateAchievementAwardIcon(Achiev);
    }
    
    #region Interface
    	
	/// <summary>
	/// Iterates over every enum value, so AchievementItems must hold one row per value of
	/// Achievement.eType.
	/// </summary>
	private void UpdateAllAchievementsData()
    {
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<Achievement.eType>(); i++)
        {
            UpdateAchievementDescription((Achievement.eType)i);
            UpdateAchievementProgress((Achievement.eType)i);
            UpdateAchievementIconBackground((Achievement.eType)i);
            UpdateAchievementAwardIcon((Achievement.eType)i);
			UpdateAchievementBackground((Achievement.eType)i);
            UpdateAchievementAwardIcon((Achievement.eType)i);
        }

        SortingAchievements();
    }
	
	public void ClickOnLootboxButton (int lootboxID) {
		Debug.Log("ClickOnLootboxButton=================> " +lootboxID);
		
		// With fewer than one lootbox of this type, an info dialog with a fixed message is shown
		// and the open-lootbox menu is not opened.
		if (_player.LootboxData.GetCountLootBox((LootboxManager.eType)lootboxID) < 1) {
			InfoDialog.Show("您不再拥有这样的战利品箱了。\n如果您想获得更多的战利品箱，请完成新任务。", (int)MI_AchievementsInfoDialog.eActualDialog.None, false, false); 
			return;
		}
		
		// The lootbox type is set before Show so the open-lootbox menu shows the chosen type.
		Hide ();
		MI_Menu.Link.OpenLootbox.SetOpenLootboxType(lootboxID);
		MI_Menu.Link.OpenLootbox.Show();
	}
	
	public void Show()
    {
		Debug.Log ("MI_MenuAchievements================>" + gameObject.name);
		// The buy-lootboxes child is hidden on every Show. Lootbox counts are refreshed every
		// time, achievement rows only once Start has set _player.
		gameObject.transform.FindChild("LootBoxes/BuyLootBoxes").gameObject.SetActive (false);
		gameObject.SetActive (true);
		LootboxCamera.gameObject.SetActive(true);
		
		UpdateAllLootboxCountText();
		if (_player != null) {
			UpdateAllAchievementsData ();
		}		
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
		// The lootbox camera is turned off together with the panel because Show turns it on.
		LootboxCamera.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so a hidden menu gets no events and
        // showing it again does not register them twice.
        DelegatesManager.OnPlayerReceivedAchievement += OnPlayerReceivedAchievement;
        DelegatesManager.OnAchievementDataChanged += OnAchievementDataChanged;
        DelegatesManager.OnLootboxIconPulsed += UpdateAllLootboxCountText;
    }

    private void OnDisable()
    {
        DelegatesManager.OnPlayerReceivedAchievement -= OnPlayerReceivedAchievement;
        DelegatesManager.OnAchievementDataChanged -= OnAchievementDataChanged;
        DelegatesManager.OnLootboxIconPulsed -= UpdateAllLootboxCountText;
    }

    #endregion
}
