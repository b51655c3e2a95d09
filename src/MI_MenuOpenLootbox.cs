/*
 * Drives the lootbox opening screen as a chain of steps: a button press enters OpenLootbox, and
 * the public On... methods, named for animation stages, continue the flow by calling OpenLootbox,
 * ShowCard or HideLootbox again. Four flags carry state between steps: whether the opened box has
 * cards left, whether it has given any card, whether a card is on screen, and whether auto mode
 * runs. Player lootbox data is fetched lazily by FirstOpen once a player exists, and the prize
 * card is filled from LootboxManager's current prize.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MI_MenuOpenLootbox : MonoBehaviour, IMenu
{
	public Camera LootboxCamera;
	public PrizeCard _PrizeCard;
	public MI_LooboxInfoDialog InfoDialog;

	public SkinnedMeshRenderer meshActionObject;
	public GameObject objActionObject;
	/// <summary>
	/// Cached in Awake; every state query and animation start goes through it.
	/// </summary>
	AnimOpenLootbox AnimatorActionObject;
	public Text txtInformationText;

	public Text txtDNAcount;
	public Text txtLVLPointscount;

	/// <summary>
	/// Null until FirstOpen finds a player; Hide and UpdateLootboxMesh check for null.
	/// </summary>
	internal LootboxData data;

	public Image imgButtonOpenLBOrNextCard;
	public Sprite sprButtonOpenLootbox;
	public Sprite sprButtonNextCardInLootbox;

	/// <summary>
	/// Lootbox type passed to GetNextLootbox; set through SetOpenLootboxType.
	/// </summary>
	public int OpenLootboxType;
	/// <summary>
	/// isLootBoxEmpty means no card is left in the opened box and starts true; isLootBoxHadCards
	/// means the box gave a card, so the next press hides the box; isLootboxShowedCard means the
	/// next press hides the shown card.
	/// </summary>
	bool isLootBoxEmpty = true;
	bool isLootBoxHadCards;
	bool isLootboxShowedCard;
	bool isAutoOpen;
	/// <summary>
	/// -1 means stay; 0 leads to the store, any other value to achievements.
	/// </summary>
	int nextMenuId = -1;

    /// <summary>
    /// Runs every frame through Update and on enable; only the first call with a player present
    /// assigns data, later calls stop at the null checks.
    /// </summary>
    void FirstOpen()
    {
		if (MI_Menu.Link == null || MI_Menu.Link.player == null)
			return;

		if (data == null)
		{
			data = MI_Menu.Link.player.LootboxData;
			UpdateLootboxMesh();
			OnLVLUpdated();
			OnDNAUpdated();
		}
	}

    private void Awake()
    {
        AnimatorActionObject = objActionObject.GetComponent<AnimOpenLootbox>();
	}

    private void Start()
    {
		UpdateLootboxMesh();
        txtInformationText.gameObject.SetActive(false);
    }

    private void Update()
    {
        FirstOpen();
    }

    /// <summary>
    /// All flow flags reset, so the next press starts by fetching a box.
    /// </summary>
    public virtual void Show()
    {
        Debug.Log("MI_MenuOpenLootbox==============>");
		gameObject.SetActive(true);
		ChangeVisualLootboxStatus(true);
		LootboxCamera.gameObject.SetActive(true);
		OnLVLUpdated();
		OnDNAUpdated();
        nextMenuId = -1;
		isLootBoxEmpty = true;
        isLootBoxHadCards = false;
		isLootboxShowedCard = false;
		isAutoOpen = false;
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
		ChangeVisualLootboxStatus(false);

		if (data != null)
		{
			data.GivePrizeAheadOfTime();
		}
		LootboxCamera.gameObject.SetActive(false);
	}

	public void ClickOnOpenLootbox()
	{
		// Presses while a card is hiding or the box is hidden are ignored.
		if(AnimatorActionObject.IsLootboxHideCard())
        {
			return;
        }
		if(AnimatorActionObject.IsLootboxHided())
        {
            return;
        }

		// OnLootboxStartIdleAnimation switches this sprite back.
		imgButtonOpenLBOrNextCard.sprite = sprButtonNextCardInLootbox;
		OpenLootbox();
	}
	public void ClickOnCloseMenu(int nextMenu)
	{
		nextMenuId = nextMenu;
		// While animating, layers 0 and 1 jump to Idle and the switch waits for
		// OnStartMainIdleAnimation; when already idle it happens now.
		if (!AnimatorActionObject.IsLootboxIdle())
		{
			AnimatorActionObject.animator.Play("Idle");
			AnimatorActionObject.animator.Play("Idle", 1);
			return;
		}
		OnStartMainIdleAnimation();

	}
	/// <summary>
	/// Each call does one step, checked in order: hide the shown card, hide a spent box, open the
	/// next box, or show the next card. A box of two cards takes three presses: open (card 1
	/// follows the move), hide card 1 (OnPrizeCardHided brings card 2), hide card 2 (the box
	/// hides).
	/// </summary>
	public void OpenLootbox()
    {
		if (AnimatorActionObject.IsLootboxMoving() || AnimatorActionObject.IsLootboxShowingCard())
			return;
		if (isAutoOpen)
			return;

		// Auto mode runs at 3.5x; any manual step restores normal speed.
		AnimatorActionObject.animator.speed = 1f;

		if (isLootboxShowedCard)
		{
			OnPrizeCardStartHide();
			isLootboxShowedCard = false;
			return;
		}

		if (isLootBoxEmpty)
		{
            if(isLootBoxHadCards)
            {
                isLootBoxHadCards = false;
                HideLootbox();
                return;
            }

			// -1 means no box of this type is left, so the press does nothing.
			int type = data.GetNextLootbox(OpenLootboxType);
			if (type != -1)
			{
				data.Open((LootboxManager.eType)type);
				SetLootboxMesh(type);
				isLootBoxEmpty = false;

				objActionObject.gameObject.SetActive(false);
				objActionObject.gameObject.SetActive(true);
				AnimatorActionObject.AnimationMoveLootbox();
			}
		}
		else
		{
			if (!isLootBoxEmpty && AnimatorActionObject.IsOpened)
			{
				ShowCard();
			}
		}
	}

	/// <summary>
	/// Starts only from idle; after the first box opens, OnPrizeCardShowed and OnPrizeCardHided
	/// keep hiding cards, opening boxes and showing cards until GetNextLootbox returns -1.
	/// </summary>
	public void AutoOpenAllLootboxes()
	{
		if (!AnimatorActionObject.IsLootboxIdle())
			return;

		if (isAutoOpen)
			return;

		AnimatorActionObject.animator.speed = 3.5f;
		isAutoOpen = true;

		int type = data.GetNextLootbox(OpenLootboxType);
		if (type != -1)
		{
			data.Open((LootboxManager.eType)type);
			SetLootboxMesh(type);

			objActionObject.gameObject.SetActive(false);
			objActionObject.gameObject.SetActive(true);
			AnimatorActionObject.AnimationMoveLootbox();
		}
		else
		{
			// With no box of this type left, auto mode ends at once.
			AnimatorActionObject.animator.speed = 1f;
			isAutoOpen = false;
		}
	}

	public void HideLootbox()
	{
		AnimatorActionObject.AnimationHideLootbox();
	}

	/// <summary>
	/// The box type is read back from PlayerPrefs, LootboxManager rolls the prize, one card is
	/// taken, and isLootBoxEmpty then follows the remaining count.
	/// </summary>
	public void ShowCard()
	{
		int type = PlayerPrefs.GetInt("OpenLootbox_LootboxType");
		LootboxManager.Link.GeneratePrize((LootboxManager.eType)type);

		isLootboxShowedCard = true;
        isLootBoxHadCards = true;
        data.TakeCardInOppenedLootbox();
		AnimatorActionObject.AnimationShowCard();
		UpdateCardInfo();
		
		if(data.GetCountCardInOppenedLootbox()<1)
        {
            isLootBoxEmpty = true;
        }
        else
        {
            isLootBoxEmpty = false;
        }
			
	}

	/// <summary>
	/// Level points and DNA share one layout whose sprites are indexed by the prize type value.
	/// </summary>
	public void UpdateCardInfo()
	{
		LootboxManager.ePrizeType type = LootboxManager.Link.GetActualPrizeType();

		switch(type)
        {
			case LootboxManager.ePrizeType.LVLPoints:
			case LootboxManager.ePrizeType.DNA:
				_PrizeCard.Icon.sprite = LootboxManager.Link.sprPrizeIcon[(int)type];
				_PrizeCard.Background.sprite = LootboxManager.Link.sprPrizeBackground[(int)type];
				// A value of 1 (a single level point) shows no number on the card.
				_PrizeCard.Text.text = LootboxManager.Link.GetActualPrizeValue() > 1 ? LootboxManager.Link.GetActualPrizeValue().ToString() : string.Empty;

				_PrizeCard.Text.fontSize = 100f;
				_PrizeCard.Text.alignment = TextAlignmentOptions.Center;
				break;
			case LootboxManager.ePrizeType.SkinElement:

				ActiveMonsterSkinElement skin = LootboxManager.Link.GetActualPrizeSkinElement();
				Sprite skinSprite;

				switch(LootboxManager.Link.GetActualSkinPart())
                {
					case MonsterSkin.eSkinElement.ForeLimbs:
						// Icon lookup goes category, type, the part list for the skin part, then
						// SkinIndex; unlisted parts fall to Misc.
						skinSprite = PrefabsMonsterSkin.Link.Skin[(int)skin.SkinCategory].TypeElement[(int)skin.SkinType].ForeLimbs[skin.SkinIndex].Icon;
						break;
					case MonsterSkin.eSkinElement.Body:
						skinSprite = PrefabsMonsterSkin.Link.Skin[(int)skin.SkinCategory].TypeElement[(int)skin.SkinType].Body[skin.SkinIndex].Icon;
						break;
					case MonsterSkin.eSkinElement.HindLimbs:
						skinSprite = PrefabsMonsterSkin.Link.Skin[(int)skin.SkinCategory].TypeElement[(int)skin.SkinType].HindLimbs[skin.SkinIndex].Icon;
						break;
					default:
						skinSprite = PrefabsMonsterSkin.Link.Skin[(int)skin.SkinCategory].TypeElement[(int)skin.SkinType].Misc[skin.SkinIndex].Icon;
						break;
				}

				int skinPrizeValue = LootboxManager.Link.GetActualPrizeValue();
				// Capped at 10, so 12 shows "10/10" and 4 shows "4/10".
				if (skinPrizeValue > 10)
					skinPrizeValue = 10;

				_PrizeCard.Icon.sprite = skinSprite;
				_PrizeCard.Text.text = skinPrizeValue.ToString() + "/10";
				_PrizeCard.Background.sprite = LootboxManager.Link.sprPrizeBackground[(int)LootboxManager.ePrizeType.SkinElement];

				_PrizeCard.Text.fontSize = 60f;
				_PrizeCard.Text.alignment = TextAlignmentOptions.Left;

				break;
        }
	}

	public void SetLootboxMesh(int type)
	{
		// The chest subclass keeps its own model, so mesh swaps skip it.
		if (this is MI_MenuOpenChest)
			return;
        
		if(type == -1)
        {
			meshActionObject.sharedMesh  = null;
			return;
		}
		meshActionObject.sharedMesh = LootboxManager.Link.meshLootbox[type];

	}

	/// <summary>
	/// Shows the next box of OpenLootboxType, or no mesh when none is left.
	/// </summary>
	public void UpdateLootboxMesh()
	{
		if (this is MI_MenuOpenChest)
			return;

		if (data != null)
		{
			int type = data.GetNextLootbox(OpenLootboxType);
			SetLootboxMesh(type);
		}
	}

	public void OnLootboxStopMoving()
	{
		ShowCard();
	}

	private void OnPrizeCardStartHide()
    {
		LootboxManager.ePrizeType type = LootboxManager.Link.GetActualPrizeType();
		switch (type)
		{
			case LootboxManager.ePrizeType.LVLPoints:
				AnimatorActionObject.AnimationHideCardLVLPoints();
				break;
			case LootboxManager.ePrizeType.DNA:
				AnimatorActionObject.AnimationHideCardDNA();
				break;
			case LootboxManager.ePrizeType.SkinElement:
				AnimatorActionObject.AnimationHideCardSkinElement();
				break;
		}
	}

	/// <summary>
	/// In auto mode the next card follows at once, opening a new box when the current one is spent,
	/// and the mode ends with the box hidden when none remain; manual mode continues through
	/// OpenLootbox.
	/// </summary>
	public void OnPrizeCardHided()
    {
		if(isAutoOpen)
        {
			if(isLootBoxEmpty)
            {
				int type = data.GetNextLootbox(OpenLootboxType);
				if (type == -1)
				{
					HideLootbox();
					isAutoOpen = false;
					return;
				}
				UpdateLootboxMesh();
				data.Open((LootboxManager.eType)type);
				isLootBoxEmpty = false;

			}

			ShowCard();
			return;

		}
			OpenLootbox();
			
    }

	/// <summary>
	/// The hint text appears only when the player has no lootbox of any kind.
	/// </summary>
	public void OnLootboxStartIdleAnimation()
    {
		UpdateLootboxMesh();
		imgButtonOpenLBOrNextCard.sprite = sprButtonOpenLootbox;
		
		if (!data.IsPlayerHaveAnyLootbox())
		{
			txtInformationText.text = "All your loot boxes are empty";
			txtInformationText.gameObject.SetActive(true);
		}
		else
		{
			txtInformationText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Manual mode leaves the card up until the next press; auto mode hides it at once.
	/// </summary>
	public virtual void OnPrizeCardShowed()
    {
		if(isAutoOpen)
        {
			OnPrizeCardStartHide();
			isLootboxShowedCard = false;
        }
    }

	private void OnDNAUpdated()
	{
		txtDNAcount.text = MI_Menu.Link.player.PlayerData.GetPlayerDNA().ToString();
	}

	private void OnLVLUpdated()
	{
		txtLVLPointscount.text = MI_Menu.Link.player.PlayerData.GetPlayerLVLPoints().ToString();
	}

	/// <summary>
	/// Removed again in OnDisable, so each enable adds one subscription per event.
	/// </summary>
	private void OnEnable()
	{
		FirstOpen();
		UpdateLootboxMesh();

		GameInterfaceDelegates.OnDNAUpdated += OnDNAUpdated;
		GameInterfaceDelegates.OnLVLUpdated += OnLVLUpdated;

	}

	private void OnDisable()
	{
		GameInterfaceDelegates.OnDNAUpdated -= OnDNAUpdated;
		GameInterfaceDelegates.OnLVLUpdated -= OnLVLUpdated;
	}

	public void ChangeVisualLootboxStatus(bool status)
    {
		objActionObject.gameObject.SetActive(status);
    }

	/// <summary>
	/// From idle and outside auto mode only, the mesh is cleared and the info dialog opens.
	/// </summary>
	public void ClickOnOpenAllLootboxes()
    {
		if (!AnimatorActionObject.IsLootboxIdle())
			return;

		if (isAutoOpen)
			return;

        SetLootboxMesh(-1);
        InfoDialog.ShowDialog();
    }

	/// <summary>
	/// Acts only when ClickOnCloseMenu stored a target; the target menu is shown before this one
	/// hides.
	/// </summary>
	public void OnStartMainIdleAnimation()
	{
		if(nextMenuId!=-1)
		{
			if (nextMenuId == 0)
			{
				MI_Menu.Link.Store.Show();
				MI_Menu.Link.Store.ShowSkinPanelTab(0);
			}
			else
				MI_Menu.Link.Achievements.Show();
			AudioManager.Link.playButtonClick();
			Hide();
		}
	}
	public void SetOpenLootboxType(int type)
	{
		OpenLootboxType = type;
	}

	/// <summary>
	/// Serializable so its three card parts can be assigned in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class PrizeCard
	{
		public SpriteRenderer Background;
		public SpriteRenderer Icon;
		public TextMeshPro Text;
	}
}
