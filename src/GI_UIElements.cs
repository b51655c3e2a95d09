/*
 * Drives the in-round HUD: a DNA counter, a game-mode countdown, the ability cooldown button and
 * the end-of-round panel. Awake subscribes to static DNA, timer and monster-death events and finds
 * the Player-tagged object, which Start, Update and the handlers then read. OnDestroy removes the
 * same three handlers. The serializable holder classes group Inspector references so each panel's
 * widgets appear together.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;
[System.Serializable]
public class UIGameModeTimer
{
	public GameObject panel;
	public Text text;
}

/// <summary>
/// Only the DNA count and death text are written in this class; the three button objects are not
/// touched here.
/// </summary>
[System.Serializable]
public class UIEndGamePanel
{
	public GameObject objGotDNACount;
	public Text txtGotDNACount;
        public Text txtDeathText;
	public GameObject objRecoverButton;
	public GameObject objDoubleDNAButton;
	public GameObject objSaveDNAButton;
}

[System.Serializable]
public class UIAbilityButton
{
	public Image FrontImage;
	public Image BackImage;
}

public class GI_UIElements : MonoBehaviour
{
	public UIGameModeTimer Timer;
	public UIEndGamePanel EndGamePanel;
	public UIAbilityButton AbilityButton;
	/// <summary>
	/// Indexed by the numeric value of the selected ability type, so entry order must follow that
	/// type's order.
	/// </summary>
	public Sprite[] sprAbilitySprites;
	public UIBuffs UIBuffs;
	public Text DNACount; //Количество ДНК при раунде
	internal Player _player;
	public SimpleJoystick Joystick; //Джойстик для C&C Control
	public MI_RecomendationFacebook RecomFacebook; //ФБ рекоменадция

	void Awake()
	{
		GameInterfaceDelegates.OnDNAUpdated += OnDNAUpdated; //Обновление количество ДНК
		GameInterfaceDelegates.OnGameModeTimerUpdate += OnGameModeTimerUpdate; //Обновление таймера
		DelegatesManager.OnMonsterDeath += OnPlayerDeath; //Когда персонаж умер

		// Resolved in Awake so Start and Update can read it on their first call.
		_player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

	// Use this for initialization
	void Start()
	{
		// Fills the counter once at start instead of waiting for the first DNA event.
		OnDNAUpdated();

		// Both layers get the same sprite; the back stays whole while the front's fill shows
		// progress.
		AbilityButton.BackImage.sprite = sprAbilitySprites[(int)_player.Abilities.GetSelectedAbility()];
		AbilityButton.FrontImage.sprite = sprAbilitySprites[(int)_player.Abilities.GetSelectedAbility()];
		SetAbilityButtonFill(1.0f);
	}

	void OnEnable()
	{
		// Checked on each enable, so the countdown panel appears only in Scavenger and Survive.
		if ((GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger) || (GameMode.Link.GetGameMode() == GameMode.eGameMode.Survive))
			Timer.panel.SetActive(true);
		else
			Timer.panel.SetActive(false);
	}

	void SetAbilityButtonFill(float fill)
	{
		AbilityButton.FrontImage.fillAmount = fill;
	}

	void OnDestroy()
	{
		GameInterfaceDelegates.OnDNAUpdated -= OnDNAUpdated;
		GameInterfaceDelegates.OnGameModeTimerUpdate -= OnGameModeTimerUpdate;
		DelegatesManager.OnMonsterDeath -= OnPlayerDeath;
	}

	void Update()
	{
		// UsedAbility.Time passes through the GetInActiveTime phase, then the action phase. Before
		// it is reached, the white front drains: inactive time 10 and Time 4 give 1 - 4/10 = 0.6.
		// After that, it turns green, fills clockwise and grows: Time 13, inactive 10, action 5
		// give (13 - 10) / 5 = 0.6.
		if (_player.Abilities.UsedAbility.Time >= _player.Abilities.GetInActiveTime(_player.Abilities.UsedAbility.Type))
		{
			AbilityButton.FrontImage.fillClockwise = true;
			AbilityButton.FrontImage.color = new Color(15.0f / 255.0f, 195.0f / 255.0f, 0.0f, 1.0f);

			SetAbilityButtonFill((_player.Abilities.UsedAbility.Time - _player.Abilities.GetInActiveTime(_player.Abilities.UsedAbility.Type)) / _player.Abilities.GetTimeOfAction(_player.Abilities.UsedAbility.Type));
		}
		else
		{
			AbilityButton.FrontImage.fillClockwise = false;
			AbilityButton.FrontImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

			SetAbilityButtonFill(1.0f - (_player.Abilities.UsedAbility.Time / _player.Abilities.GetInActiveTime(_player.Abilities.UsedAbility.Type)));
		}
	}

	void OnDNAUpdated()
	{
		// The event can be raised while no player has been found.
		if (_player == null)
			return;

		// Classic shows total DNA. Survive shows DNA got this round. Scavenger shows round DNA
		// against the amount needed to win, e.g. "30/50".
		if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Classic)
			DNACount.text = string.Empty + _player.PlayerData.GetPlayerDNA();
		else if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Survive)
			DNACount.text = string.Empty + PlayerPrefs.GetInt("Data_GotDNAperRound");
		else if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger)
			DNACount.text = string.Empty + PlayerPrefs.GetInt("Data_GotDNAperRound") + "/" + GameModeManager.Link.ActualNeedMoneyForWinScavengerMode();
	}

	void OnGameModeTimerUpdate(int time)
	{
		// Ticks outside Survive and Scavenger are ignored.
		if ((GameMode.Link.GetGameMode() != GameMode.eGameMode.Survive) && (GameMode.Link.GetGameMode() != GameMode.eGameMode.Scavenger))
		{
			return;
		}
		// Under 5 the text turns dark red, e.g. 4 is red and 5 is black.
		if (time < 5)
			Timer.text.color = new Color(0.81f, 0.0f, 0.0f);
		else
			Timer.text.color = new Color(0.0f, 0.0f, 0.0f);

		Timer.text.text = string.Empty + time;
	}

	public void showEndRoundGotDNA(int count)
	{
		// A count of 25 shows as +25.
		EndGamePanel.txtGotDNACount.text = "+" + count;
		EndGamePanel.objGotDNACount.SetActive(true);
	}

	public void OnPlayerDeath(Monster monster, IDamageReason killer)
	{
		// Raised for every monster's death, so only the player's own death updates the panel,
		// showing the killer's reason and hiding the DNA gain line.
		if (monster != _player)
			return;

		EndGamePanel.txtDeathText.text = killer.GetDamageReason();
		EndGamePanel.objGotDNACount.SetActive(false);
	}
}
