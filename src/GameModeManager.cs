/*
 * GameModeManager runs the timed modes and the end of a round. Each frame in Game status, Survive
 * wins when its duration passes, Scavenger loses by raising the player-death event, and otherwise
 * the remaining seconds go to the UI. OnPlayerDeath listens to every monster death. For the player
 * in Scavenger with enough time left, it opens the recovery menu and arms _autoRecoverTimer.
 * Update then counts that timer down in Recover status, still advancing the session clock, and
 * calls RecoverGame at zero. OnPlayerWin pays the round's DNA counter out, doubled in Scavenger or
 * plus 300 otherwise, and closes the round.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {
    private Player _player;
    /// <summary>
    /// The huge starting value keeps the countdown from finishing until OnPlayerDeath sets a real
    /// time.
    /// </summary>
    private float _autoRecoverTimer = int.MaxValue;

    public static GameModeManager Link {
        get;
        private set;
    }

    void Awake() {
        Link = this;
        // The handler is subscribed in Awake and removed in OnDestroy, so a destroyed manager
        // never receives death events.
        DelegatesManager.OnMonsterDeath += OnPlayerDeath;
    }

    void OnDestroy() {
        DelegatesManager.OnMonsterDeath -= OnPlayerDeath;
    }

    void Start() {
        this._player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        if (_player == null) {
            Debug.LogError("Player not found!");
        }
    }

    private void Update() {
        var _gameMode = GameMode.Link.GetGameMode();
        var _sessionTime = GameManager.Link.SessionTime;
        if (GameManager.Link.GetGameStatus() == GameManager.eGameStatus.Game) {
            if (_gameMode == GameMode.eGameMode.Survive) {
                if (_sessionTime >= GameConstants.DurationSurviveMode) {
                    OnPlayerWin("你赢了! 你得到 " +  PlayerPrefs.GetInt("Data_GotDNAperRound")+ "+300 DNA");
                } else {
                    GameInterfaceDelegates.OnGameModeTimerUpdate(Mathf.RoundToInt(GameConstants.DurationSurviveMode - _sessionTime));
                }

            } else if (_gameMode == GameMode.eGameMode.Scavenger) {
                if (_sessionTime >= GameConstants.DurationScavengerMode) {
                    // A timeout loss goes through the death event into OnPlayerDeath. Since the
                    // time has already run out, the check there skips recovery.
                    DelegatesManager.OnMonsterDeath(_player, new TextDamageReason("你输了! 你在这局获得0DNA", "Unknown"));
                } else {
                    GameInterfaceDelegates.OnGameModeTimerUpdate(Mathf.RoundToInt(GameConstants.DurationScavengerMode - _sessionTime));
                }
            }
        }
        // During the recovery screen the session clock keeps running here, so recovery uses up
        // round time.
        if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger && GameManager.Link.GetGameStatus() == GameManager.eGameStatus.Recover && (GameConstants.DurationScavengerMode - _sessionTime) >= 0) {
            GameManager.Link.SessionTime += Time.deltaTime;
            if (_autoRecoverTimer > 0) {
                _autoRecoverTimer -= Time.deltaTime;
                // The cast truncates, so 4.7 seconds shows as 4.
                GI_Menu.Link.ScavengerRecoverMenu.SetText("你将恢复 " + (int)_autoRecoverTimer + " 秒");
            } else {
                GI_Menu.Link.ScavengerRecoverMenu.Hide();
                GameManager.Link.RecoverGame();
                // After recovering, the timer returns to its idle value.
                _autoRecoverTimer = int.MaxValue;
            }
        }
    }

    public void OnPlayerWin(string winReason) {
        Debug.Log("GameModeManager.OnPlayerWin()==================>");
        // This replaces an English prefix with the Chinese text used elsewhere.
        if (winReason.Contains("You win! You get ")) {
            winReason = winReason.Replace("You win! You get ", "你赢了！你得到了");
        }
        GI_Menu.Link.UI.EndGamePanel.txtDeathText.text = winReason;
        GI_Menu.Link.EndGame.Show();
        // The payout happens only for a positive counter. For example, a counter of 40 pays 80 in
        // Scavenger and 340 in other modes.
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") > 0) {
            if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger) {
                this._player.PlayerData.AddPlayerDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") * 2);
                GI_Menu.Link.UI.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") * 2);
            } else {
                this._player.PlayerData.AddPlayerDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") + 300);
                GI_Menu.Link.UI.showEndRoundGotDNA(PlayerPrefs.GetInt("Data_GotDNAperRound") +   300);
            }
        }
        // This counter rises on each win and each player death, but stays fixed once it equals 7
        // or 999.
        if (PlayerPrefs.GetInt("Data_RateShowCount") != 7 && PlayerPrefs.GetInt("Data_RateShowCount") != 999) {
            PlayerPrefs.SetInt("Data_RateShowCount", PlayerPrefs.GetInt("Data_RateShowCount") + 1);
        }
        // Releasing the joystick stops input that is still held when the panel appears.
        GI_Menu.Link.UI.Joystick.OnPointerUp(null);
        GI_Menu.Link.UI.EndGamePanel.objRecoverButton.SetActive(false);
        GI_Menu.Link.UI.EndGamePanel.objDoubleDNAButton.SetActive(false);
        GI_Menu.Link.UI.EndGamePanel.objSaveDNAButton.SetActive(false);
        // The win screen hides the recover, double and save buttons and deactivates the player.
        _player.gameObject.SetActive(false);
        DelegatesManager.OnPlayerWinInGameMode(GameMode.Link.GetGameMode());
        YAdsController.ShowInsert(1, "胜利失败");
    }

    public int ActualNeedMoneyForWinScavengerMode() {
        int value = PlayerPrefs.GetInt("Temp_NeedMoneyForWinScav");
        // The level-1 requirement is a floor. For example, a missing key reads as 0 and is raised
        // to that value.
        if (value < GameMode.Link.GetNeedMoneyForWinScavengerMode(1)) {
            value = GameMode.Link.GetNeedMoneyForWinScavengerMode(1);
        }
        return value;
    }

    /// <summary>
    /// Only the player's death in Scavenger, with more than the revival time left, opens the
    /// revival menu and starts the countdown.
    /// </summary>
    public void OnPlayerDeath(Monster monster, IDamageReason killer) {
        // The event fires for every monster, so anything other than the player is ignored.
        if (monster != _player) {
            return;
        }
        if (PlayerPrefs.GetInt("Data_RateShowCount") != 7 && PlayerPrefs.GetInt("Data_RateShowCount") != 999) {
            PlayerPrefs.SetInt("Data_RateShowCount", PlayerPrefs.GetInt("Data_RateShowCount") + 1);
        }

        if (GameMode.Link.GetGameMode() != GameMode.eGameMode.Scavenger) {
            return;
        }
        // For example, with a duration of 180 and a recovery time of 10, a death at 172 seconds
        // gives 182 ≥ 180, so no recovery is offered.
        if (GameManager.Link.SessionTime + GameConstants.ScavengerRecoverTime >= GameConstants.DurationScavengerMode) {
            return;
        }


        GI_Menu.Link.EndGame.Hide();
        GI_Menu.Link.ScavengerRecoverMenu.Show();
        _autoRecoverTimer = GameConstants.ScavengerRecoverTime;
    }
}
