/*
 * End-of-round screen that listens for monster-death and new-game events. When the player dies it
 * shows the main panel, pays out and refreshes round tasks, shows the round's DNA and may offer
 * one rewarded-ad button with a countdown. AdsButton wraps each offer's object, label and
 * remaining seconds; Update counts these down and hides expired buttons, falling back to the main
 * panel. Reward callbacks either resume the game or pay out the DNA stored under
 * Data_GotDNAperRound and delete that key.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable so AdsButtons entries can be set up in the Inspector; timeToHide holds the seconds
/// left and is -1 after HideButton.
/// </summary>
[Serializable]
public class AdsButton
{
    public GameObject button;
    public UnityEngine.UI.Text text;
    public float timeToHide;

    public void ShowButton(int hideTime)
    {
        button.SetActive(true);
        timeToHide = hideTime;
    }

    public void HideButton()
    {
        timeToHide = -1;
        button.SetActive(false);
    }

    public bool IsActiveButton()
    {
        return button.activeSelf;
    }
}

public class GI_MenuEndGame : MonoBehaviour, IMenu
{
    public GI_MenuRoundTasks RoundTasks;

    public GameObject mainPanel;
    public GameObject recoverPanel;
    /// <summary>
    /// Indexed by eAdsButton, so it needs at least three entries in the order Recover, DoubleDNA,
    /// SaveDNA.
    /// </summary>
    public AdsButton[] AdsButtons;

    private Player _player;
    enum eAdsButton
    {
        Recover = 0,
        DoubleDNA = 1,
        SaveDNA = 2
    }

	/// <summary>
	/// Number of ShowEndGameAds calls between interstitials; 4 unless remote settings supply
	/// Ads_EndGameDisplayFreq.
	/// </summary>
	private int _adsDisplayFreq = 4; //Ads_EndGameDisplayFreq

	void Awake ()
	{
		DelegatesManager.OnMonsterDeath += OnMonsterDeath;
		DelegatesManager.OnNewGameStarted += OnNewGameStarted;
	}

	void OnDestroy ()
	{
		DelegatesManager.OnMonsterDeath -= OnMonsterDeath;
		DelegatesManager.OnNewGameStarted -= OnNewGameStarted;
		RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler (HandleRemoteUpdate);
	}

	void Start ()
	{
		Debug.Log ("GI_MenuEndGame.Start()==============>");
		HandleRemoteUpdate ();
		// Applies any current remote value at once, then follows later updates; OnDestroy removes
		// the handler.
		RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler (HandleRemoteUpdate);
	}

	void HandleRemoteUpdate ()
	{
		// GetInt falls back to the current value when the key is absent.
		_adsDisplayFreq = RemoteSettings.GetInt ("Ads_EndGameDisplayFreq", _adsDisplayFreq);
	}

    /// <summary>
    /// Called from OnMonsterDeath and once by GI_Menu.LoadAllMenu. It caches the player, sets
    /// status EndGame, pays out finished tasks before drawing rank progress, and only then issues
    /// new tasks.
    /// </summary>
    public void Show()
    {
        Debug.Log("GI_MenuEndGame.Show()==============>   " + name);
        if (_player == null)
        {
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }
        GI_Menu.Link.RoundTasks.Hide();
        mainPanel.SetActive(true);
        recoverPanel.SetActive(false);
        gameObject.SetActive(true);
        GameManager.Link.SetGameStatus(GameManager.eGameStatus.EndGame);

		RoundTasksManager.Link.GiveAwardForTask();

        RoundTasks.UpdateRankProgress(_player.Ranks.GetRank(), _player.Ranks.GetStep());

        RoundTasks.Show();

        RoundTasksManager.Link.GiveNewTasks();

        GI_Menu.Link.UI.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound"));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickNewGame()
    {
        Debug.Log("GI_MenuEndGame.OnClickNewGame===========>");
        GameManager.Link.StartNewGame();
    }

    public void OnClickBackToMenu()
    {
        Debug.Log("GI_MenuEndGame.OnClickBackToMenu===========>");
        GI_Menu.Link.BackToMenu();
    }

    public void OnClickOpenStore()
    {
        PlayerPrefs.SetInt("OpenStore", 2);
        GI_Menu.Link.BackToMenu();
    }

    void OnNewGameStarted()
    {
        Hide();
    }
    
    void OnMonsterDeath(Monster monster, IDamageReason killer)
    {
        // In Scavenger mode a death is ignored here while a ScavengerRecoverTime-long recovery
        // still fits before DurationScavengerMode; e.g. with duration 300 and recover time 10, a
        // death at 250 s returns early and one at 295 s shows this screen.
        if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger && GameManager.Link.SessionTime + GameConstants.ScavengerRecoverTime < GameConstants.DurationScavengerMode)
            return;

        if (monster is Player)
        {
            Debug.Log("GI_MenuEndGame.OnMonsterDeath()==============>");
            Show();
            GI_Menu.Link.ScavengerRecoverMenu.Hide();
            
            // Clears buttons left from an earlier death, so at most one offer is active.
            HideAllAdsButtons();

            // Offers need a loaded rewarded ad, except in the editor, where rewards are granted
            // directly.
            if(Application.isEditor || (AdsManager.Instance != null && AdsManager.Instance.isRewardedAdsLoading()))
            {
                // Recovery is offered when a quest is active, when exactly one round task is
                // unfinished, or in Survive mode with more than a second left.
                if(PlayerQuest.Link.IsQuestActive() || RoundTasksManager.Link.GetCountCompletedTasks() == RoundTasksManager.Link.ActualTasks.Count - 1 || 
                    (GameMode.Link.GetGameMode() == GameMode.eGameMode.Survive && GameManager.Link.SessionTime + 1 < GameConstants.DurationSurviveMode))
                {
                    AdsButtons[(int)eAdsButton.Recover].ShowButton(GameConstants.TimeToHideEndRoundAdsButton);
                }
                else
                {
                    // Otherwise Scavenger offers saving DNA and Classic offers doubling; other
                    // modes get no offer.
                    if(GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger)
                        AdsButtons[(int)eAdsButton.SaveDNA].ShowButton(GameConstants.TimeToHideEndRoundAdsButton);
                    else if(GameMode.Link.GetGameMode() == GameMode.eGameMode.Classic)
                        AdsButtons[(int)eAdsButton.DoubleDNA].ShowButton(GameConstants.TimeToHideEndRoundAdsButton);
                }

                // Opens the recover panel only if the branch above activated a button.
                foreach (var button in AdsButtons)
                {
                    if (button.IsActiveButton())
                    {
                        recoverPanel.SetActive(true);
                    }
                }
            }

            YAdsController.ShowInsert(1, "胜利失败");
        }
    }

    public void ClickOnButtonRewardContinueGame()
    {
        if(Application.isEditor)
        {
            adsRewardContinueGame();
            return;
        }

        AdsManager.Instance.ShowRewardedVideo(adsRewardContinueGame);
    }

    public void ClickOnButtonRewardDoubleDNA()
    {
        if (Application.isEditor)
        {
            adsRewardDoubleDNA();
            return;
        }

        AdsManager.Instance.ShowRewardedVideo(adsRewardDoubleDNA);
    }

    public void ClickOnButtonRewardSaveDNA()
    {
        // Saving DNA applies only in Scavenger mode, matching the button OnMonsterDeath shows.
        if (GameMode.Link.GetGameMode() != GameMode.eGameMode.Scavenger)
            return;

        if (Application.isEditor)
        {
            adsRewardSaveDNA();
            return;
        }

        AdsManager.Instance.ShowRewardedVideo(adsRewardSaveDNA);
    }

    public void adsRewardDoubleDNA()
    {
        // GetInt returns 0 for a missing key, so a second call after DeleteKey passes this check
        // and adds 0.
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") < 0)
            return;
        // The label shows twice the stored amount while AddPlayerDNA receives it once; e.g. 50
        // stored shows 100 and adds 50.
        GI_Menu.Link.UI.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") * 2);

        AdsButtons[(int)eAdsButton.DoubleDNA].HideButton();

        GI_Menu.Link.UI._player.PlayerData.AddPlayerDNA(PlayerPrefs.GetInt("Data_GotDNAperRound"));

        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
        mainPanel.SetActive(true);
        recoverPanel.SetActive(false);
    }

    public void adsRewardSaveDNA()
    {
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") < 0)
            return;
        GI_Menu.Link.UI.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound"));

        AdsButtons[(int)eAdsButton.SaveDNA].HideButton();

        GI_Menu.Link.UI._player.PlayerData.AddPlayerDNA(PlayerPrefs.GetInt("Data_GotDNAperRound"));

        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
        mainPanel.SetActive(true);
        recoverPanel.SetActive(false);
    }

    public void adsRewardContinueGame()
    {
        AdsButtons[(int)eAdsButton.Recover].HideButton();

        GameManager.Link.RecoverGame();

        DelegatesManager.OnPlayerRecovered();

        mainPanel.SetActive(true);
        recoverPanel.SetActive(false);
    }

    /// <summary>
    /// Setting an active button's timer to 0 makes the next Update hide it and switch back to the
    /// main panel.
    /// </summary>
    public void ResetTimeToHideRecoverButton()
    {
        for (int i = 0; i < AdsButtons.Length; i++)
        {
            if (AdsButtons[i].IsActiveButton())
            {
                AdsButtons[i].timeToHide = 0;
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < AdsButtons.Length; i++)
        {
            if (AdsButtons[i].IsActiveButton())
            {
                if (AdsButtons[i].timeToHide > 0)
                {
                    // The label shows truncated whole seconds; e.g. 4.8 s left reads "4 sec left".
                    AdsButtons[i].text.text = string.Empty + ((int)AdsButtons[i].timeToHide) + " sec left";
                    AdsButtons[i].timeToHide -= Time.deltaTime;
                }
                else
                {
                    AdsButtons[i].HideButton();

                    mainPanel.SetActive(true);
                    recoverPanel.SetActive(false);
                }
            }
        }
    }

    void HideAllAdsButtons()
    {
        foreach (var button in AdsButtons)
        {
            button.HideButton();
        }
    }

    /// <summary>
    /// Counts calls in Data_AdsShowCount: with frequency 4 the count goes 1, 2, 3, 4, then the
    /// fifth call resets it, requests an interstitial and stores 1, so one comes on every fourth
    /// call after the first four.
    /// </summary>
    public void ShowEndGameAds()
    {
        if (PlayerPrefs.GetInt("Data_AdsShowCount") >= _adsDisplayFreq)
        {
            PlayerPrefs.DeleteKey("Data_AdsShowCount");
            // Interstitials are shown only in the F2P version.
            if (AdsManager.Instance != null && VersionControl.Version == VersionControl.eVersion.F2P)
            {
                AdsManager.Instance.ShowInterstitial();
            }
        }
        PlayerPrefs.SetInt("Data_AdsShowCount", PlayerPrefs.GetInt("Data_AdsShowCount") + 1);
    }
}
